/*
 * Car obstacle that appears when the player comes within display distance, swaps to a burning
 * model after enough hits, and explodes on death or collision. Each override moves state along:
 * Inactive to Idle or Dead, Idle to Disposed, and Die or Bump to Dead, after which CustomDead
 * destroys the object. The fire, explosion and model children are found by name on every use, so
 * the prefab must contain ModelFire, ModelBoom, FX_carfire and hit_carboom.
 */
using UnityEngine;
using System.Collections;

[AddComponentMenu("Barrier/TaxiCar")]
public class TaxiCar : Barrier
{
    AudioSource _CarBoomAudio;

    GameObject modelFire;
    GameObject modelBoom;

    bool isFirstShowHint = true;

	// Use this for initialization
	void Start () {
        _CarBoomAudio = gameObject.GetComponent<AudioSource>();

		InitBarrier();
	}

	protected override void CustomInactive (Vector3 toward_barrier)
	{
        // Both branches need the car within displayDistance, the game running and isBoss false.
        // During a boss encounter the car goes straight to Dead instead of being shown.
        if (toward_barrier.magnitude < barrierData.displayDistance && ShootManager.instance.IsRunning() && !isBoss && GameRuntimeData.currentEncounterBoss)//boss战斗中不需要显示血条
        {
            state = BarrierState.Dead;
        }
        else if (toward_barrier.magnitude < barrierData.displayDistance && ShootManager.instance.IsRunning() && !isBoss && !GameRuntimeData.currentEncounterBoss)
        {
            DisplayHpBar(false);
            DisplayBody(true, true, true);
            UpdateHpBar();
            state = BarrierState.Idle;
        }
	}

    protected override void CustomIdle (Vector3 player_forward, Vector3 toward_barrier)
    {
        // A positive dot product means the car is still ahead of the player along player_forward.
        // Once it is level with or behind the player, the bar is hidden and the car is disposed.
        if (toward_barrier.magnitude < barrierData.attackAnimate)
        {
            float d = Vector3.Dot(player_forward, toward_barrier);

            if (d > 0)
            {
                // The bar stays hidden until the first hit has landed.
                if(null != gameObject.GetComponent<Health>())
                {
                    Health health = gameObject.GetComponent<Health>();
                    if(!health.IsFirstHit())
                    {
                        DisplayHpBar(true);
                        UpdateHpBar();
                    }
                }

                Health healthN = transform.GetComponent<Health>();
                // At five or more hits the intact model is swapped for the burning one. This runs
                // again on every idle call while the condition holds.
                if (healthN != null && healthN.hitCnt >= 5) {
                    modelFire = GenericHelper.FindChildByName(transform.gameObject, "ModelFire");
                    modelFire.SetActive(true);

                    Renderer fireRenderer = null;
                    fireRenderer = modelFire.GetComponent<MeshRenderer>();
                    if(null != fireRenderer && fireRenderer.materials.Length > 0)
                    {
                        // The fire mesh's first material becomes materialEffect.
                        materialEffect = fireRenderer.materials[0];
                    }

                    GameObject fx_carfire = GenericHelper.FindChildByName(transform.gameObject, "FX_carfire");
                    fx_carfire.SetActive(true);

                    m_model.SetActive(false);
                }
                if (isFirstShowHint)
                {
                    isFirstShowHint = false;
                }
            }
            else
            {
                DisplayHpBar(false);
                state = BarrierState.Disposed;
            }
        }
    }

    protected override void CustomDead ()
    {
        // Gives the explosion one second to show before the object is destroyed.
        StartCoroutine(WaitDestroy());
    }

    /// <summary>
    /// Full destruction: plays the animation and sound, swaps the fire for the explosion effect and
    /// model, hides the bar and body parts, then applies drops and moves to Dead.
    /// </summary>
    protected override void CustomDie () {
        if (_animation != null)
            _animation.Play();

        if (_CarBoomAudio != null) {
            _CarBoomAudio.volume = GameDataMng.UserSetting.AudioVolume;
            _CarBoomAudio.Play();
        }

        GameObject fx_carfire = GenericHelper.FindChildByName(transform.gameObject, "FX_carfire");
        fx_carfire.SetActive(false);

        GameObject hit_carboom = GenericHelper.FindChildByName(transform.gameObject, "hit_carboom");
        hit_carboom.SetActive(true);

        modelFire = GenericHelper.FindChildByName(transform.gameObject, "ModelFire");
        modelFire.SetActive(false);

        modelBoom = GenericHelper.FindChildByName(transform.gameObject, "ModelBoom");
        modelBoom.SetActive(true);

        DisplayHpBar(false);
        DisplayBody(false, false, true);
        ApplyDrop();
        state = BarrierState.Dead;
    }

    /// <summary>
    /// Same effect swap and drop as CustomDie, but without the sound, the hp bar change or the
    /// DisplayBody call.
    /// </summary>
    protected override void CustomBump () {
        if (_animation != null)
            _animation.Play();

        GameObject fx_carfire = GenericHelper.FindChildByName(transform.gameObject, "FX_carfire");
        fx_carfire.SetActive(false);

        GameObject hit_carboom = GenericHelper.FindChildByName(transform.gameObject, "hit_carboom");
        hit_carboom.SetActive(true);

        modelFire = GenericHelper.FindChildByName(transform.gameObject, "ModelFire");
        modelFire.SetActive(false);

        modelBoom = GenericHelper.FindChildByName(transform.gameObject, "ModelBoom");
        modelBoom.SetActive(true);

        ApplyDrop();
        state = BarrierState.Dead;
    }

    IEnumerator WaitDestroy() {
        // WaitForSeconds uses scaled time, so this delay stretches, or halts, with Time.timeScale.
        yield return new WaitForSeconds(1.0f);
        Destroy(this.gameObject);
    }
}
