/*
 * Moves a barrier along its normal at barrierData.speed for as long as it takes to cover
 * barrierData.distance. Apply fixes the direction, the start time and the duration.
 */
using UnityEngine;

public class TraverseAction : IEnemyAction {

    private float traverseDurtion;
    private BarrierData barrierData;
    private Vector3 barrierNormal;
    private float traverseTime;

    public override void Apply(Barrier barrier)
    {
        barrierNormal = barrier.GetNormal();
        traverseTime = Time.time;
        barrierData = barrier.barrierData;
        // Example: a distance of 6 and a speed of -2 give a 3-second move. Abs keeps the duration
        // positive when the speed is negative.
        traverseDurtion = Mathf.Abs(barrierData.distance / barrierData.speed);
    }
    
	public override void Execute(Barrier barrier)
    {
        if (Time.time <= traverseTime + traverseDurtion)
        {
            // After the duration has passed, Execute leaves the barrier where it is.
            barrier.transform.Translate(barrierNormal * barrierData.speed * Time.deltaTime, Space.Self);
        }
    }

    public override void Dispose()
    {
    }

	public override bool IsPassiveTriggerAttack()
    {
        return false;
    }
}
