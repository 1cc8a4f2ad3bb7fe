/*
 * Drops a barrier onto the spot where it stands. Apply records that spot, raises the barrier by
 * weaponDistance, and has iTween move it back down linearly over deadTime. iTween is asked to call
 * DownOver at the end, which can spawn a landing effect there and remove it after two seconds.
 */
using UnityEngine;

public class FallAction : IEnemyAction {

    private Vector3 start;
    private Vector3 to;
    private string fxName;
    private GameObject fx_down;

    public override void Apply(Barrier barrier)
    {
        to = barrier.transform.position;
        // Example: a barrier at y = 0 with weaponDistance 5 starts at y = 5 and falls back to y =
        // 0.
        start = barrier.transform.position + new Vector3(0, barrier.barrierData.weaponDistance, 0);
        barrier.transform.position = start;
        iTween.MoveTo(barrier.gameObject, iTween.Hash(
            "position", to, "time", barrier.barrierData.deadTime, "islocal", false, "oncomplete", "DownOver", "easetype", iTween.EaseType.linear
            ));
    }

    public void DownOver()
    {
        if (fxName != null)
        {
            fx_down = Spawner.Spawn(fxName, to, Quaternion.identity);
        }

        if (fx_down != null)
        {
            fx_down.SetActive(true);
            // Spawner.Kill runs as a coroutine, so the effect is removed two seconds later.
            StartCoroutine(Spawner.Kill(fx_down, 2f));
        }
    }

    public override void Execute(Barrier barrier)
    {
    }

    public override void Dispose()
    {
    }

	public override bool IsPassiveTriggerAttack()
    {
        return true;
    }
}
