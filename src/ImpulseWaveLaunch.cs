/*
 * Launches the bag impulse skill. On launch it plays or spawns a bag effect at the player and
 * parents it there. After the base delay it spawns the ImpulseWave object at this launcher and
 * configures it with the weapon data. A child whose name contains Bag is shown each time the
 * launcher is enabled and hidden when the skill animation stops outside shooter mode.
 */
using UnityEngine;

public class ImpulseWaveLaunch : Launcher
{

    public const string bagFxName = "fx_bag_attack";
    GameObject player;
    GameObject bag;

    protected override void Start()
    {
        player = PlayerShoot.instance.gameObject;
        // This is looked up once in Start; OnEnable runs before Start on the first enable, so it
        // checks for null.
        bag = GenericHelper.FindChildByPartName(gameObject, "Bag", true);
        base.Start();
    }

    protected override void OnEnable()
    {
        base.OnEnable();
        if (bag != null)
        {
            bag.SetActive(true);
        }
    }

    protected override void StopSkillAnimation()
    {
        if (MapManager.Share.IsShooterMode())
        {
            return;
        }
        if (cloneFx != null)
        {
            Spawner.Kill(cloneFx);
            cloneFx = null;
        }
        if (bag != null)
        {
            bag.SetActive(false);
        }
        PlayerShoot.instance.Invulnerable = false;
        PlayerShoot.instance.GetPlayerAnimator().SetUpperWeight(0);
    }

    protected override void DelegateMethod()
    {
        Vector3 pos = player.transform.position;
        if (cloneFx != null)
        {
            cloneFx.GetComponent<ParticleSystem>().Play();
        }
        else
        {
            cloneFx = Spawner.Spawn(bagFxName, pos, player.transform.rotation);
        }
        cloneFx.transform.SetParent(player.transform);
        // World position is reset after parenting, because SetParent keeps world position by
        // default and a reused effect may still be where it last played.
        cloneFx.transform.position = pos;

        if (cloneFx.GetComponent<AudioSource>())
        {
            cloneFx.GetComponent<AudioSource>().Play();
        }
    }

    protected override void CreateObj()
    {
        GameObject impulse = Spawner.Spawn(obj, transform.position, transform.rotation);

        ImpulseWave impulseObj = impulse.GetComponent<ImpulseWave>();
        impulseObj.Config(weaponData);
    }
}
