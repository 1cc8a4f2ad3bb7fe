using System;
using UnityEngine;

/// <summary>
/// Flight after a revive: the player hangs in the air for the given time, then falls; the flight
/// ends for good (EndFly) when the player is back on the ground.
/// </summary>
public class FlyState
{
    public event Action OnFlyInitiated;
    public event Action OnFlyAnimationFinished;
    public event Action OnFlyFinished;

    public bool Flying { get; private set; }
    public bool IsEndFly { get; private set; }

    private float d_endTime;

    public FlyState()
    {
        IsEndFly = true;
    }

    public void StartFly(float duration)
    {
        d_endTime = Time.time + duration;
        Flying = true;
        IsEndFly = false;
        if (OnFlyInitiated != null)
        {
            OnFlyInitiated();
        }
    }

    public void UpdateState()
    {
        if (Time.time >= d_endTime)
        {
            Flying = false;
            if (OnFlyAnimationFinished != null)
            {
                OnFlyAnimationFinished();
            }
        }
    }

    public void EndFly()
    {
        Flying = false;
        IsEndFly = true;
        if (OnFlyFinished != null)
        {
            OnFlyFinished();
        }
    }

    public void ResetState()
    {
        Flying = false;
        IsEndFly = true;
    }
}
