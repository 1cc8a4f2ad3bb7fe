// Stand-in for NGUI 3.x tweens (UITweener, TweenAlpha/Position/Scale/Rotation/Color): each frame moves its value
// from `from` to `to` over `duration` (unscaled time), then disables itself and runs its finish callbacks.
using System.Collections.Generic;
using UnityEngine;

public abstract class UITweener : MonoBehaviour
{
    public float duration = 1f;
    [System.NonSerialized] public List<EventDelegate> onFinished = new List<EventDelegate>();
    public GameObject eventReceiver { get; set; }
    public string callWhenFinished;

    float mFactor;

    protected abstract void Sample(float factor);

    void Update()
    {
        // Tweens here are always linear and play once with no delay; NGUI's tweener also applies
        // its animation curve, start delay and Loop or PingPong style.
        mFactor = Mathf.Clamp01(mFactor + (duration > 0f ? Time.unscaledDeltaTime / duration : 1f));
        Sample(mFactor);
        if (mFactor < 1f) return;
        enabled = false;
        EventDelegate.Execute(onFinished);
        if (eventReceiver != null && !string.IsNullOrEmpty(callWhenFinished))
            eventReceiver.SendMessage(callWhenFinished, this, SendMessageOptions.DontRequireReceiver);
    }

    public void PlayForward() { enabled = true; }

    public void ResetToBeginning()
    {
        mFactor = 0f;
        Sample(mFactor);
    }

    public void SetOnFinished(EventDelegate.Callback del) { EventDelegate.Set(onFinished, del); }

    protected static T Begin<T>(GameObject go, float duration) where T : UITweener
    {
        T t = go.GetComponent<T>();
        if (t == null) t = go.AddComponent<T>();
        t.mFactor = 0f;
        t.duration = duration;
        t.enabled = true;
        return t;
    }
}

public class TweenAlpha : UITweener
{
    public float from = 1f;
    public float to = 1f;

    float value
    {
        get { UIRect r = GetComponent<UIRect>(); return r != null ? r.alpha : 1f; }
        set { UIRect r = GetComponent<UIRect>(); if (r != null) r.alpha = value; }
    }

    protected override void Sample(float f) { value = Mathf.Lerp(from, to, f); }

    public static TweenAlpha Begin(GameObject go, float duration, float alpha)
    {
        TweenAlpha t = Begin<TweenAlpha>(go, duration);
        t.from = t.value;
        t.to = alpha;
        return t;
    }
}

public class TweenPosition : UITweener
{
    public Vector3 from;
    public Vector3 to;

    protected override void Sample(float f) { transform.localPosition = Vector3.Lerp(from, to, f); }

    public static TweenPosition Begin(GameObject go, float duration, Vector3 pos)
    {
        TweenPosition t = Begin<TweenPosition>(go, duration);
        t.from = go.transform.localPosition;
        t.to = pos;
        return t;
    }
}

public class TweenScale : UITweener
{
    public Vector3 from = Vector3.one;
    public Vector3 to = Vector3.one;

    protected override void Sample(float f) { transform.localScale = Vector3.Lerp(from, to, f); }

    public static TweenScale Begin(GameObject go, float duration, Vector3 scale)
    {
        TweenScale t = Begin<TweenScale>(go, duration);
        t.from = go.transform.localScale;
        t.to = scale;
        return t;
    }
}

// Named by the game only as types: nothing sets their ends, so they have nothing to move.
public class TweenRotation : UITweener
{
    protected override void Sample(float f) { }
}

public class TweenColor : UITweener
{
    protected override void Sample(float f) { }
}
