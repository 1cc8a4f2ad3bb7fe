// Stand-in for the iTween animation library (MoveTo, RotateTo, FadeTo, Hash, EaseType, "oncomplete" by name):
// each call adds an iTween component to the target that moves the value in its Update, then sends the callback.
using System;
using System.Collections;
using UnityEngine;

public class iTween : MonoBehaviour
{
    public enum EaseType { linear, easeOutExpo }

    string kind;
    Hashtable args;
    float time;
    float t;
    bool started;
    bool local;
    EaseType ease = EaseType.easeOutExpo;
    Vector3 from;
    Vector3 to;

    public static Hashtable Hash(params object[] args)
    {
        Hashtable h = new Hashtable();
        // With an odd count the last key is dropped here; iTween's Hash logs an error and returns
        // null.
        for (int i = 0; i + 1 < args.Length; i += 2) h[args[i]] = args[i + 1];
        return h;
    }

    public static void MoveTo(GameObject target, Hashtable args) { Launch(target, "move", args); }

    public static void RotateTo(GameObject target, Hashtable args) { Launch(target, "rotate", args); }

    public static void FadeTo(GameObject target, float alpha, float time) { Launch(target, "fade", Hash("alpha", alpha, "time", time)); }

    static void Launch(GameObject target, string kind, Hashtable args)
    {
        foreach (iTween old in target.GetComponents<iTween>())
        {
            if (old.kind != kind) continue;
            old.enabled = false;
            Destroy(old);
        }
        iTween it = target.AddComponent<iTween>();
        it.kind = kind;
        it.args = args;
        // With no "time" entry, Convert.ToSingle gives 0, so the change lands in one frame; iTween
        // defaults to one second.
        it.time = Convert.ToSingle(args["time"]);
        // Keys such as delay, speed, looptype and onstart are ignored here, though iTween honours
        // them.
        if (args.Contains("easetype")) it.ease = (EaseType)args["easetype"];
        it.local = args.Contains("islocal") && (bool)args["islocal"];
    }

    void Update()
    {
        if (!started)
        {
            started = true;
            Begin();
        }
        t = time > 0f ? Mathf.Min(1f, t + Time.deltaTime / time) : 1f;
        Apply(t >= 1f || ease == EaseType.linear ? t : 1f - Mathf.Pow(2f, -10f * t));
        if (t < 1f) return;
        Destroy(this);
        if (!args.Contains("oncomplete")) return;
        GameObject target = args.Contains("oncompletetarget") ? (GameObject)args["oncompletetarget"] : gameObject;
        target.SendMessage((string)args["oncomplete"], args["oncompleteparams"], SendMessageOptions.DontRequireReceiver);
    }

    void Begin()
    {
        switch (kind)
        {
            case "move":
                from = local ? transform.localPosition : transform.position;
                to = (Vector3)args["position"];
                break;
            case "rotate":
                from = local ? transform.localEulerAngles : transform.eulerAngles;
                to = (Vector3)args["rotation"];
                break;
            default:
                Renderer[] rs = GetComponentsInChildren<Renderer>();
                to.x = Convert.ToSingle(args["alpha"]);
                from.x = rs.Length > 0 ? rs[0].material.color.a : to.x;
                break;
        }
    }

    void Apply(float e)
    {
        switch (kind)
        {
            case "move":
                if (local) transform.localPosition = Vector3.Lerp(from, to, e);
                else transform.position = Vector3.Lerp(from, to, e);
                break;
            case "rotate":
                Quaternion q = Quaternion.Slerp(Quaternion.Euler(from), Quaternion.Euler(to), e);
                if (local) transform.localRotation = q;
                else transform.rotation = q;
                break;
            default:
                foreach (Renderer r in GetComponentsInChildren<Renderer>())
                {
                    Color c = r.material.color;
                    c.a = Mathf.Lerp(from.x, to.x, e);
                    r.material.color = c;
                }
                break;
        }
    }
}

// Stand-in for the small pTween coroutine helper: waits and real-time value ramps that call back.
public static class pTween
{
    public static IEnumerator Wait(float seconds, Action<float> onDone)
    {
        yield return new WaitForSeconds(seconds);
        onDone(seconds);
    }

    public static IEnumerator RealtimeWait(float seconds, Action<float> onDone)
    {
        for (float t = 0f; t < seconds; t += Time.unscaledDeltaTime) yield return null;
        onDone(seconds);
    }

    public static IEnumerator RealtimeTo(float duration, float from, float to, Action<float> onUpdate, Action onDone = null)
    {
        for (float t = 0f; t < duration; t += Time.unscaledDeltaTime)
        {
            onUpdate(Mathf.Lerp(from, to, t / duration));
            yield return null;
        }
        onUpdate(to);
        if (onDone != null) onDone();
    }

    public static IEnumerator WaitUntilEndOfFrame(Action action)
    {
        yield return new WaitForEndOfFrame();
        action();
    }
}
