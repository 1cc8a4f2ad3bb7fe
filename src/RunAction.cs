/*
 * Moves a barrier along its bezier path at barrierData.speed, starting from the barrierLength read
 * in Apply. Each frame it moves the transform by the change in the path point. An object whose
 * name contains EscapeAction runs backward along the path.
 */
using UnityEngine;

public class RunAction : IEnemyAction 
{
    private float runnedLength = 0.0f;
    private Vector3 position;
    private Quaternion rot;
    private Vector3 lastVirtualPosition;

    public override void Apply(Barrier barrier)
    {
        runnedLength = barrier.bezierLength;
        MapLoop.instance.GetMapPosition(barrier.bezierScript, runnedLength, out lastVirtualPosition, out rot);
        barrier.transform.Rotate(rot.eulerAngles);
    }

	public override void Execute(Barrier barrier)
    {
        if (gameObject.name.Contains("EscapeAction"))
        {
            runnedLength -= barrier.barrierData.speed * Time.deltaTime;			
        }
        else
        {
            runnedLength += barrier.barrierData.speed * Time.deltaTime;
        }
        MapLoop.instance.GetMapPosition(barrier.bezierScript, runnedLength, out position, out rot);
        // Moving by the delta keeps the barrier's existing offset from the path.
        barrier.transform.Translate(position - lastVirtualPosition, Space.World);
        lastVirtualPosition = position;
    }

    public override void Dispose()
    {
    }

	public override bool IsPassiveTriggerAttack()
    {
        return true;
    }
}
