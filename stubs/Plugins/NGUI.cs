// Stand-in for the NGUI 3.x UI library: the widgets, listeners, layout and helpers the game calls.
using System.Collections.Generic;
using UnityEngine;

public class EventDelegate
{
    public delegate void Callback();
    readonly Callback mCall;

    public EventDelegate(Callback call) { mCall = call; }

    public void Execute() { mCall(); }

    public static void Execute(List<EventDelegate> list)
    {
        // A null list throws here; NGUI's Execute returns at once on null, and it also skips null
        // entries and drops one-shot delegates after they run.
        foreach (EventDelegate d in list.ToArray()) d.Execute();
    }

    public static void Set(List<EventDelegate> list, Callback call)
    {
        list.Clear();
        list.Add(new EventDelegate(call));
    }

    public static void Add(List<EventDelegate> list, Callback call) { list.Add(new EventDelegate(call)); }
}

public static class NGUITools
{
    public static GameObject AddChild(GameObject parent, GameObject prefab)
    {
        GameObject go = (GameObject)Object.Instantiate(prefab);
        Transform t = go.transform;
        t.parent = parent.transform;
        t.localPosition = Vector3.zero;
        t.localRotation = Quaternion.identity;
        t.localScale = Vector3.one;
        go.layer = parent.layer;
        return go;
    }
}

// Receives the messages a tap sends to its object (as UICamera does) and calls the wired delegates.
public class UIEventListener : MonoBehaviour
{
    public delegate void VoidDelegate(GameObject go);
    public delegate void BoolDelegate(GameObject go, bool state);
    public delegate void KeyCodeDelegate(GameObject go, KeyCode key);

    // Delegates are not serialized: a copy of the object starts unwired, as in Unity.
    [System.NonSerialized] public VoidDelegate onClick;
    /// <summary>
    /// onPress and onKey are never called, because this listener has no OnPress or OnKey handler;
    /// NGUI's listener calls them on press and key events.
    /// </summary>
    [System.NonSerialized] public BoolDelegate onPress;
    [System.NonSerialized] public KeyCodeDelegate onKey;

    // A disabled button has no live collider, so a tap does not reach it.
    bool Live { get { return System.Array.TrueForAll(gameObject.GetComponents<UIButton>(), b => b.isEnabled); } }

    void OnClick() { if (onClick != null && Live) onClick(gameObject); }

    public static UIEventListener Get(GameObject go)
    {
        UIEventListener l = go.GetComponent<UIEventListener>();
        return l != null ? l : go.AddComponent<UIEventListener>();
    }
}

public class UICamera : MonoBehaviour
{
    public enum ClickNotification { None, Always }
    public class MouseOrTouch { public ClickNotification clickNotification = ClickNotification.Always; }

    static readonly List<UICamera> list = new List<UICamera>();
    public static Camera currentCamera;
    public static MouseOrTouch currentTouch = new MouseOrTouch();

    public static Camera mainCamera
    {
        get
        {
            UICamera c = list.Find(u => u != null);
            return c != null ? c.GetComponent<Camera>() : null;
        }
    }

    void OnEnable()
    {
        list.Add(this);
        // currentCamera is taken once, from the first camera enabled, and then kept; NGUI sets it
        // to the camera handling each event.
        if (currentCamera == null) currentCamera = GetComponent<Camera>();
    }

    void OnDisable() { list.Remove(this); }
}

public abstract class UIRect : MonoBehaviour
{
    public abstract float alpha { get; set; }
}

public class UIWidget : UIRect
{
    public Color color = Color.white;
    public int width = 100;
    public int height = 100;

    public override float alpha { get { return color.a; } set { color.a = value; } }

    public virtual void MakePixelPerfect()
    {
        Vector3 p = transform.localPosition;
        transform.localPosition = new Vector3(Mathf.Round(p.x), Mathf.Round(p.y), p.z);
    }
}

public class UILabel : UIWidget
{
    public string text = "";
}

public class UISprite : UIWidget
{
    public string spriteName = "";
    public float fillAmount = 1f;
}

public class UITexture : UIWidget
{
    public Texture mainTexture { get; set; }

    public override void MakePixelPerfect()
    {
        if (mainTexture != null)
        {
            width = mainTexture.width;
            height = mainTexture.height;
        }
        base.MakePixelPerfect();
    }
}

public class UIPanel : UIRect
{
    float mAlpha = 1f;
    public override float alpha { get { return mAlpha; } set { mAlpha = Mathf.Clamp01(value); } }
}

public class UIButton : MonoBehaviour
{
    /// <summary>
    /// Here this is only a flag; NGUI's UIButton reads it from its collider and, when set, turns
    /// that collider on or off.
    /// </summary>
    public bool isEnabled { get; set; } = true;
}

public class UIToggle : MonoBehaviour
{
    public bool value;

    void OnClick() { value = !value; }
}

public class UIPopupList : MonoBehaviour { }

public class UIProgressBar : MonoBehaviour
{
    public UIWidget foregroundWidget;
    public UIWidget backgroundWidget;
    float mValue = 1f;

    /// <summary>
    /// Setting the value only stores it; NGUI's progress bar also redraws foregroundWidget and runs
    /// its onChange delegates.
    /// </summary>
    public float value { get { return mValue; } set { mValue = Mathf.Clamp01(value); } }
}

public class UISlider : UIProgressBar { }

public class UIInput : MonoBehaviour
{
    [System.NonSerialized] public List<EventDelegate> onChange = new List<EventDelegate>();
    string mValue = "";

    public string value
    {
        get { return mValue; }
        set
        {
            if (mValue == value) return;
            mValue = value;
            EventDelegate.Execute(onChange);
        }
    }
}

// Lays out the active children in one row, cellWidth apart.
public class UIGrid : MonoBehaviour
{
    public float cellWidth = 200f;
    public float cellHeight = 200f;
    public bool repositionNow;

    void Start() { Reposition(); }

    void Update()
    {
        if (!repositionNow) return;
        repositionNow = false;
        Reposition();
    }

    public void Reposition()
    {
        int i = 0;
        for (int c = 0; c < transform.childCount; c++)
        {
            Transform t = transform.GetChild(c);
            if (t.gameObject.activeSelf) t.localPosition = new Vector3(i++ * cellWidth, 0f, t.localPosition.z);
        }
    }
}

public class UIScrollView : MonoBehaviour
{
    public delegate void OnDragNotification();
    [System.NonSerialized] public OnDragNotification onDragStarted;
    internal Vector3 start;

    void Awake() { start = transform.localPosition; }

    public void ResetPosition() { transform.localPosition = start; }
}

public class UIDragScrollView : MonoBehaviour
{
    public UIScrollView scrollView { get; set; }
}

// Moves the scroll view above it so that a child sits where the view started (its centre); on Start it
// centres on the active child nearest that centre, as NGUI does.
public class UICenterOnChild : MonoBehaviour
{
    public delegate void OnCenterCallback(GameObject centeredObject);
    [System.NonSerialized] public OnCenterCallback onCenter;
    public GameObject centeredObject { get; private set; }

    void Start()
    {
        UIScrollView sv = GetComponentInParent<UIScrollView>();
        Vector3 centre = sv != null ? sv.transform.parent.TransformPoint(sv.start) : transform.position;
        Transform nearest = null;
        for (int c = 0; c < transform.childCount; c++)
        {
            Transform t = transform.GetChild(c);
            if (t.gameObject.activeSelf && (nearest == null || Vector3.Distance(t.position, centre) < Vector3.Distance(nearest.position, centre))) nearest = t;
        }
        if (nearest != null) CenterOn(nearest);
    }

    public void CenterOn(Transform target)
    {
        UIScrollView sv = GetComponentInParent<UIScrollView>();
        if (sv != null)
        {
            Vector3 d = sv.transform.InverseTransformPoint(target.position);
            // The view jumps there at once; NGUI springs the panel to that spot over several
            // frames.
            sv.transform.localPosition = sv.start - new Vector3(d.x, d.y, 0f);
        }
        centeredObject = target.gameObject;
        if (onCenter != null) onCenter(centeredObject);
    }
}

// On a child of a UICenterOnChild: a tap centres on it.
public class UICenterOnClick : MonoBehaviour
{
    void OnClick() { GetComponentInParent<UICenterOnChild>().CenterOn(transform); }
}
