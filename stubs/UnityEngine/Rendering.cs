// Stand-in of the Unity engine (UnityEngine) for building and running the game on .NET: renderers, materials
// and textures that keep their values and draw nothing, and cameras that project with plain math.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Texture : Object
    {
        public int width { get; set; }
        public int height { get; set; }
    }

    public class Material : Object
    {
        readonly Dictionary<string, Vector2> offsets = new Dictionary<string, Vector2>(), scales = new Dictionary<string, Vector2>();
        public Color color { get; set; } = Color.white;
        public Vector2 mainTextureOffset { get { return GetTextureOffset("_MainTex"); } set { SetTextureOffset("_MainTex", value); } }
        public Vector2 mainTextureScale { get { return GetTextureScale("_MainTex"); } set { SetTextureScale("_MainTex", value); } }
        public Vector2 GetTextureOffset(string name) { Vector2 v; offsets.TryGetValue(name, out v); return v; }
        public Vector2 GetTextureScale(string name) { Vector2 v; return scales.TryGetValue(name, out v) ? v : Vector2.one; }
        public void SetTextureOffset(string name, Vector2 offset) { offsets[name] = offset; }
        public void SetTextureScale(string name, Vector2 scale) { scales[name] = scale; }
    }

    // A renderer holds one blank material until others are given.
    public class Renderer : Component
    {
        Material[] mats;
        public bool enabled { get; set; } = true;
        public Material[] materials
        {
            get { return mats ?? (mats = new[] { new Material { name = name } }); }
            set { mats = value; }
        }
        public Material material { get { return materials.Length > 0 ? materials[0] : null; } set { materials = new[] { value }; } }
        /// <summary>
        /// In Unity, reading material or materials hands back per-renderer copies, while
        /// sharedMaterial gives the shared asset. Here all three reach the same stored instances,
        /// so a change made through material shows in every holder of it.
        /// </summary>
        public Material sharedMaterial { get { return material; } set { material = value; } }
    }

    public class MeshRenderer : Renderer { }

    public class SkinnedMeshRenderer : Renderer { }

    public class LineRenderer : Renderer
    {
        /// <summary>
        /// Widths and positions are dropped here, though Unity's LineRenderer keeps them.
        /// </summary>
        public void SetWidth(float start, float end) { }
        public void SetPosition(int index, Vector3 position) { }
    }

    // Looks along its transform's forward; perspective by fieldOfView, or orthographic by orthographicSize.
    public class Camera : Behaviour
    {
        public float depth { get; set; }
        public float fieldOfView { get; set; } = 60f;
        public float nearClipPlane { get; set; } = 0.3f;
        public float farClipPlane { get; set; } = 1000f;
        public bool orthographic { get; set; }
        public float orthographicSize { get; set; } = 5f;
        public Rect rect { get; set; } = new Rect(0, 0, 1, 1);
        public float pixelWidth { get { return Screen.width * rect.width; } }
        public float pixelHeight { get { return Screen.height * rect.height; } }
        public float aspect { get { return pixelWidth / pixelHeight; } }

        // The camera tagged MainCamera, else the first enabled camera in the scene.
        public static Camera main
        {
            get
            {
                // Unity gives null when no enabled camera is tagged MainCamera, but this stub
                // falls back to another camera instead.
                Camera first = null;
                foreach (Camera cam in FindObjectsOfType<Camera>())
                {
                    if (!cam.enabled) continue;
                    if (cam.gameObject.tag == "MainCamera") return cam;
                    if (first == null) first = cam;
                }
                return first;
            }
        }

        // Half the view's height at distance z.
        float HalfHeight(float z) { return orthographic ? orthographicSize : z * (float)Math.Tan(fieldOfView * Mathf.Deg2Rad * 0.5f); }

        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            Vector3 p = Quaternion.Inverse(transform.rotation) * (position - transform.position);
            float h = HalfHeight(p.z);
            return new Vector3(rect.x * Screen.width + (p.x / (h * aspect) * 0.5f + 0.5f) * pixelWidth,
                rect.y * Screen.height + (p.y / h * 0.5f + 0.5f) * pixelHeight, p.z);
        }

        public Vector3 ScreenToWorldPoint(Vector3 position)
        {
            float h = HalfHeight(position.z);
            float nx = ((position.x - rect.x * Screen.width) / pixelWidth - 0.5f) * 2f;
            float ny = ((position.y - rect.y * Screen.height) / pixelHeight - 0.5f) * 2f;
            return transform.position + transform.rotation * new Vector3(nx * h * aspect, ny * h, position.z);
        }

        public Ray ScreenPointToRay(Vector3 position)
        {
            Vector3 o = ScreenToWorldPoint(new Vector3(position.x, position.y, nearClipPlane));
            return new Ray(o, orthographic ? transform.rotation * Vector3.forward : o - transform.position);
        }
    }
}
