using UnityEngine;

/// <summary>
/// Sideways lane changes along world x, lanes kLaneWidth apart, at most kMaxLane either side of the
/// middle. MoveToLane starts a move; GetLaneSwitchStatePosition then gives each frame's share of it.
/// A move can be replaced by the next one once its cancel time has passed.
/// </summary>
public class LaneState
{
    private const float kLaneWidth = 2f;
    private const int kMaxLane = 2;

    private int d_lane;
    private float d_startTime;
    private float d_cancelTime;
    private float d_fromX;
    private float d_toX;
    private float d_doneX;

    public bool MovingToLane { get; private set; }

    public bool CanCancelMove
    {
        get { return !MovingToLane || Time.time >= d_cancelTime; }
    }

    public void ResetState(int lane)
    {
        d_lane = lane;
        d_doneX = lane * kLaneWidth;
        MovingToLane = false;
    }

    public int ComputeTargetLane(int delta)
    {
        return Mathf.Clamp(d_lane + delta, -kMaxLane, kMaxLane);
    }

    public void MoveToLane(float time, Vector3 from, int lane, float cancelTime)
    {
        d_lane = lane;
        d_startTime = time;
        d_cancelTime = time + cancelTime;
        d_fromX = d_doneX;
        d_toX = lane * kLaneWidth;
        MovingToLane = true;
    }

    /// <summary>
    /// The offset to add this frame: the move eases from its start to the target lane in duration.
    /// </summary>
    public Vector3 GetLaneSwitchStatePosition(Vector3 position, float time, float duration)
    {
        if (!MovingToLane)
        {
            return Vector3.zero;
        }
        float k = Mathf.Clamp01((time - d_startTime) / duration);
        float x = Mathf.Lerp(d_fromX, d_toX, k);
        float dx = x - d_doneX;
        d_doneX = x;
        if (k >= 1f)
        {
            MovingToLane = false;
        }
        return Vector3.right * dx;
    }
}
