// Stand-in of the Unity engine (UnityEngine) for building and running the game on .NET: the UnityEngine.UI
// widgets the game touches, keeping their values and drawing nothing.
namespace UnityEngine
{
    public class RectTransform : Transform { }
}

namespace UnityEngine.EventSystems
{
    public class UIBehaviour : MonoBehaviour { }
}

namespace UnityEngine.UI
{
    public class Selectable : EventSystems.UIBehaviour { }

    public class Slider : Selectable
    {
        float v;
        public float value { get { return v; } set { v = Mathf.Clamp01(value); } }
    }

    public class Graphic : EventSystems.UIBehaviour { }

    public class MaskableGraphic : Graphic { }

    public class Text : MaskableGraphic
    {
        public string text { get; set; }
    }
}
