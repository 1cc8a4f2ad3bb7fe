/*
 * Moves a barrier along its bezier path at barrierData.speed. It keeps the distance travelled in
 * p_runnedLength and, each frame, moves the transform by the change in the sampled path point
 * instead of setting its position. Apply must run first so that p_lastVP matches the starting
 * point. ExecuteFlying and ExecuteStableFlying lift the sampled point before taking that change.
 */
using UnityEngine;

public class FlyingAction : IEnemyAction {

    float p_runnedLength = 0.0f;
    Vector3 position;
    Vector3 p_lastVP;
    Quaternion rot;

    public override void Apply(Barrier barrier)
    {
        p_runnedLength = barrier.bezierLength;
        MapLoop.instance.GetMapPosition(barrier.bezierScript, p_runnedLength, out p_lastVP, out rot);
        // Rotate adds the path rotation to the barrier's current rotation instead of replacing it.
        barrier.transform.Rotate(rot.eulerAngles);
    }

    // Update is called once per frame
    public override void Execute(Barrier barrier)
    {
        p_runnedLength += barrier.barrierData.speed * Time.deltaTime;
        MapLoop.instance.GetMapPosition(barrier.bezierScript, p_runnedLength, out position, out rot);
        // Moving by the delta keeps whatever offset the barrier already has from the path point.
        barrier.transform.Translate(position - p_lastVP, Space.World);
        p_lastVP = position;
    }

    public override void Dispose()
    {
    }

	public override bool IsPassiveTriggerAttack()
    {
        return true;
    }

    public void ExecuteFlying(Barrier barrier, float offset)
    {
        p_runnedLength += barrier.barrierData.speed * Time.deltaTime;
        MapLoop.instance.GetMapPosition(barrier.bezierScript, p_runnedLength, out position, out rot);
        Vector3 offsetVec = new Vector3(0, offset, 0);
        // With a constant offset of 2, the first frame lifts the barrier by 2 on top of the path
        // change, and it stays at that height afterwards.
        position += offsetVec;
        barrier.transform.Translate(position - p_lastVP, Space.World);
        p_lastVP = position;
    }

    public void ExecuteStableFlying(Barrier barrier, float height)
    {
        p_runnedLength += barrier.barrierData.speed * Time.deltaTime;
        MapLoop.instance.GetMapPosition(barrier.bezierScript, p_runnedLength, out position, out rot);
        // Holds the height above the path point, as ExecuteFlying's offset does.
        position = new Vector3(position.x, position.y + height, position.z);
        barrier.transform.Translate(position - p_lastVP, Space.World);
        p_lastVP = position;
    }
}
