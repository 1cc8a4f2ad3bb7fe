/*
 * A roll skill. Enabling it makes the player invulnerable and, in shooter or factory mode, raises
 * MapLoop.instance.SkillSpeed to 1.5. The first Update after enabling offsets the player model,
 * starts the delayed roll effect and sets the animation, and every Update damages the colliders
 * within the weapon radius. Outside those two modes it deactivates itself. OnDisable then restores
 * the model position, turns invulnerability off and resets the speed.
 */
using UnityEngine;
using System.Collections;

public class RollAttack : Weapon 
{
	private const string fxName = "fx_fangun";

	public GameObject fxRoll;
	
	private GameObject player;
	private GameObject playerModel;

	private GameObject fxClone;

	private bool isRoll;

	private Vector3 rollVec3;

	private float delayTime;

	public LayerMask hitLayers;
	
	protected override void Start () 
	{
		player = PlayerShoot.instance.gameObject;
		playerModel = GenericHelper.FindChildByName(player, "Model", true);
		// usedDelayTime is the wait between the roll starting and its effect appearing.
		delayTime = weaponData.GetBaseData().usedDelayTime;
		base.Start();
	}

	private void OnEnable()
	{
		rollVec3 = new Vector3 (0.15f,0,0.7f);

		PlayerShoot.instance.Invulnerable = true;

		// The boost applies only in the modes where the roll runs; OnDisable restores it there.
		if(MapManager.Share.IsShooterMode() || MapManager.Share.IsFactoryMode())
			MapLoop.instance.SkillSpeed = 1.5f;

		isRoll = false;
	}

	private void Update()
	{
		// OnEnable resets isRoll, so this setup runs once per activation.
		if(isRoll == false)
		{
			playerModel.transform.localPosition = rollVec3;

			StartCoroutine(CreateFx(delayTime));

			PlayerSkill.Share.chargeDamage=(int)weaponData.GetBaseData().damage;
			PlayerShoot.instance.GetPlayerAnimator().SetUpperWeight(1.0f);
			UpdateWeaponBlend(weaponData.GetWeaponType());

			isRoll = true;
		}

		if(MapManager.Share.IsShooterMode() == false && MapManager.Share.IsFactoryMode() == false)
		{
			StopAllCoroutines();

			if(fxClone != null)
				fxClone.SetActive(false);

			PlayerShoot.instance.Invulnerable = false;
			PlayerShoot.instance.GetPlayerAnimator().SetUpperWeight(0.0f);
			this.gameObject.SetActive(false);
		}

		// Damage is dealt on every frame to every collider in range, so the total damage grows
		// with the number of frames spent in contact.
		Collider[] hitColliders = Physics.OverlapSphere(transform.position, weaponData.GetBaseData().radius, hitLayers.value);
		for (int i = 0; i < hitColliders.Length; ++i)
		{
			Health defender=hitColliders[i].transform.parent.GetComponent<Health>();		
			if (defender)
			{
				defender.GetKilledType=BarrierKilledType.BySkill;
				Barrier bar = hitColliders[i].transform.parent.GetComponent<Barrier>() ?? hitColliders[i].transform.GetComponent<Barrier>();
				
				float harm=weaponData.GetBaseData().damage;
				if(bar!=null)
				{
					harm*=Utility.HarmRate();
				}

				bool isBoss = bar != null && bar.IsBoss();
				if(isBoss==false)
				{
					defender.OnDamage(harm, false);
				}
				else
				{
					// Bosses take 5% of the scaled harm; for example, 100 harm becomes 5.
					defender.OnDamage(harm*0.05f,false);
				}
			}
		}
	}

	IEnumerator CreateFx(float delay)
	{
		yield return new WaitForSeconds(delay);

		// The effect instance is reused across activations; it is only spawned and parented to the
		// player the first time.
		if(fxClone != null)
			fxClone.SetActive(true);
		else
		{
			fxClone = Spawner.Spawn (fxRoll, fxRoll.transform.position, fxRoll.transform.rotation);
			fxClone.transform.SetParent (player.transform,false);
		}

		StartCoroutine(SetFxFalse());
	}

	IEnumerator SetFxFalse()
	{
		// The effect hides one second before usedTime; with a usedTime of 5, that is 4 seconds
		// after it appears.
		yield return new WaitForSeconds(weaponData.GetBaseData().usedTime - 1.0f);

		if(fxClone != null)
			fxClone.SetActive(false);
	}

	private void OnDisable()
	{
		// The null check covers a disable that happens before Start has found the model.
		if(playerModel != null)
			playerModel.transform.localPosition = Vector3.zero;

		PlayerShoot.instance.Invulnerable = false;

		if(MapManager.Share.IsShooterMode() || MapManager.Share.IsFactoryMode())
			MapLoop.instance.SkillSpeed = 1.0f;
	}
}
