/*
 * Times a power slide from Time.time and reports its start, finish animation and end through
 * events. StartPowerslide begins it, UpdateState must be called each frame while it runs, and
 * AbortPowerSlide ends it early or on time.
 */
using System;
using UnityEngine;

/// <summary>
/// A power slide of kSlideTime seconds; the finish animation is signalled kFinishTime before its end.
/// </summary>
public class SlideState
{
    private const float kSlideTime = 0.8f;
    private const float kFinishTime = 0.2f;

    public event Action OnPowerSlideInitiated;
    public event Action OnPowerSlideFinishAnimationTrigger;
    public event Action OnPowerSlideFinished;

    public bool IsPowerSliding { get; private set; }

    private float d_startTime;
    private bool d_finishTriggered;

    public void StartPowerslide()
    {
        d_startTime = Time.time;
        d_finishTriggered = false;
        IsPowerSliding = true;
        if (OnPowerSlideInitiated != null)
        {
            OnPowerSlideInitiated();
        }
    }

    public void UpdateState()
    {
        float elapsed = Time.time - d_startTime;
        // With 0.8 and 0.2 the finish event fires once elapsed reaches 0.6 s and the slide ends at
        // 0.8 s; the flag keeps it to one call per slide.
        if (!d_finishTriggered && elapsed >= kSlideTime - kFinishTime)
        {
            d_finishTriggered = true;
            if (OnPowerSlideFinishAnimationTrigger != null)
            {
                OnPowerSlideFinishAnimationTrigger();
            }
        }
        if (elapsed >= kSlideTime)
        {
            AbortPowerSlide();
        }
    }

    public void AbortPowerSlide()
    {
        // The guard makes OnPowerSlideFinished fire once even if UpdateState keeps running after
        // the end.
        if (!IsPowerSliding)
        {
            return;
        }
        IsPowerSliding = false;
        if (OnPowerSlideFinished != null)
        {
            OnPowerSlideFinished();
        }
    }

    /// <summary>
    /// Unlike AbortPowerSlide, raises no event.
    /// </summary>
    public void ResetState()
    {
        IsPowerSliding = false;
    }
}
