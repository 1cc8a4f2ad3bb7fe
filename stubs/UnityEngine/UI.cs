// Stand-in of the Unity engine (UnityEngine) for building and running the game on .NET: the UnityEngine.UI
// widgets the game touches, keeping their values and drawing nothing.
namespace UnityEngine
{
    public class RectTransform : Transform { }
}

namespace UnityEngine.UI
{
    public class Slider : MonoBehaviour
    {
        public float value { get; set; }
    }

    public class Text : MonoBehaviour
    {
        public string text { get; set; }
    }
}
