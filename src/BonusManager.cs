/*
 * Runs the transition into and out of a bonus map. Prepare loads the map config asynchronously,
 * moves the map to height 1000 at the given z distance when the map reports a position change, and
 * stores the main panel's black mask. Enter and Exit set the game to Transition, show the mask and
 * give it MapLoop callbacks. Exit's finish callback also destroys the bonus map.
 */
using UnityEngine;
//静态奖励类
public class BonusManager : MonoBehaviour
{
    private static BonusManager instance;
    private MapCache bonus = new MapCache();
    private GSMaskBlack maskbalck;

    public void Prepare(float distance)
    {
        StartCoroutine(bonus.LoadMapConfigAsync(true));
        bonus.OnChangeMapPosition += delegate()
        {
            bonus.m_transform.position = new Vector3(0, 1000, distance);
        };
        // Only Prepare assigns the mask, so Prepare must run before Enter or Exit.
        maskbalck= GSPanelMain.instance.m_maskBlack;
    }
    public void Enter()
    {
        ShootManager.instance.gameStatus = ShootStatus.Transition;
        maskbalck.Show(); maskbalck.Transit= delegate() { MapLoop.instance.PrepareEnterBonus(); }; maskbalck.Finish= delegate() { MapLoop.instance.EnterBonus(); };
    }
    public void Exit()
    {
        ShootManager.instance.gameStatus = ShootStatus.Transition;
        maskbalck.Show(); maskbalck.Transit= delegate() { MapLoop.instance.PrepareExitBonus(); }; maskbalck.Finish= delegate () { MapLoop.instance.ExitBonus(); Ruin(); };
    }
    public void Ruin()
    {
        // The bonus map object is destroyed after a one second delay.
        Destroy(bonus.m_gameObject, 1);
    }
    public float GetBonusOutletLenth()
    {
        return bonus.m_mapScript.mergePoint.position.z;
    }
    public static BonusManager Instance
    {
        get
        {
            if (instance == null)
            {
                var another = new GameObject("BonusManager");
                instance = another.AddComponent<BonusManager>();
            }
            return instance;
        }
    }
}
