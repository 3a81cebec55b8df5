// Stand-in for the Unity engine's rendering, physics, sound and camera types. Rendering is a text dump and art is
// blank: these hold the values the scripts set and read. The gaze raycast hits what the host's `gaze` names, at its point.
using System;
using UnityEngine.Host;

namespace UnityEngine
{
    public enum KeyCode { None = 0, Backspace = 8, Return = 13, Escape = 27, Space = 32, UpArrow = 273, DownArrow = 274, RightArrow = 275, LeftArrow = 276, Menu = 319 }
    public enum CameraClearFlags { Skybox = 1, SolidColor = 2, Depth = 3, Nothing = 4 }
    public enum FilterMode { Point, Bilinear, Trilinear }
    public enum TextureFormat { RGB24 = 3, RGBA32 = 4 }

    public partial class Camera : Behaviour
    {
        public Color backgroundColor;
        public CameraClearFlags clearFlags = CameraClearFlags.Skybox;
        public Rect pixelRect = new Rect(0, 0, Screen.width, Screen.height);
        public float fieldOfView = 60, nearClipPlane = 0.3f, farClipPlane = 1000, depth;
        public int cullingMask = -1;
        public static Camera main => GameObject.FindGameObjectWithTag("MainCamera")?.GetComponent<Camera>();
    }

    public partial class Collider : Component { public bool enabled = true; public bool isTrigger; }
    public partial class BoxCollider : Collider { public Vector3 center, size = Vector3.one; }

    public partial class Renderer : Component
    {
        public bool enabled = true;
        public Material material = new Material((Shader)null);
        public Material sharedMaterial { get => material; set => material = value; }
        protected internal override string DumpInfo() => enabled && material?.mainTexture != null ? "texture=" + material.mainTexture.name : null;
    }
    public partial class MeshRenderer : Renderer { }

    public partial class Shader : Object { public static Shader Find(string name) => new Shader { name = name }; }
    public partial class Material : Object
    {
        public Shader shader;
        public Texture mainTexture;
        public Color color = Color.white;
        public Material(Shader shader) { this.shader = shader; }
        public Material(Material source) { shader = source.shader; mainTexture = source.mainTexture; color = source.color; }
        /// <summary>
        /// In this stub the property name is ignored and the texture always becomes mainTexture.
        /// Unity sets the named shader property.
        /// </summary>
        public void SetTexture(string prop, Texture t) => mainTexture = t;
    }

    public partial class Texture : Object
    {
        public virtual int width { get; set; }
        public virtual int height { get; set; }
        public FilterMode filterMode = FilterMode.Bilinear;
    }
    public partial class Texture2D : Texture
    {
        public Texture2D(int width, int height) { this.width = width; this.height = height; }
        public Texture2D(int width, int height, TextureFormat format, bool mipmap) : this(width, height) { }
        /// <summary>
        /// In this stub any non-empty array counts as a loaded image, and width and height stay as
        /// they were. Unity decodes PNG or JPG data, resizes the texture to the image, and returns
        /// false for data it can't read.
        /// </summary>
        public bool LoadImage(byte[] data) => data != null && data.Length > 0;
        public byte[] EncodeToPNG() => new byte[0];
        public void Apply() { }
    }

    public partial class AudioClip : Object { }
    public partial class AudioSource : Behaviour
    {
        public AudioClip clip;
        public float volume = 1;
        public bool loop, isPlaying;
        public void Play() => isPlaying = true;
        public void Stop() => isPlaying = false;
        protected internal override string DumpInfo() => clip == null && !isPlaying ? null : "clip=" + clip?.name + (isPlaying ? " playing" : "");
    }
    public partial class Animation : Behaviour
    {
        public bool isPlaying;
        public bool Play() => isPlaying = true;
        public bool Play(string name) => isPlaying = true;
        public void Stop() => isPlaying = false;
    }

    public static partial class RenderSettings { public static Material skybox; }

    public static partial class Resources
    {
        public static AsyncOperation UnloadUnusedAssets() => new AsyncOperation { isDone = true };
        public static Object Load(string path) => null;
        public static T Load<T>(string path) where T : Object => null;
    }

    public static partial class GUI
    {
        public static void Label(Rect position, string text) => Player.Print("gui: " + text);
    }

    public partial struct RaycastHit
    {
        public Collider collider;
        public Vector3 point;
        public float distance;
        public Transform transform => collider?.transform;
    }

    public static partial class Physics
    {
        /// <summary>Set by the host's <c>gaze</c>: the object the gaze rests on, and the point of it that the ray hits (local).</summary>
        public static GameObject gazeTarget;
        public static Vector3 gazePoint;
        public static bool Raycast(Ray ray, out RaycastHit hit, float distance = Mathf.Infinity, int layerMask = -1)
        {
            hit = default;
            GameObject go = gazeTarget;
            if (go == null || !go.activeInHierarchy) return false;
            Collider c = go.GetComponent<Collider>();
            if (c == null || !c.enabled) return false;
            // This stub ignores the ray's direction, the distance and the layer mask, and it hits
            // the gaze target wherever the ray points. Unity casts the ray against colliders.
            hit.collider = c; hit.point = go.transform.TransformPoint(gazePoint); hit.distance = Vector3.Distance(ray.origin, hit.point);
            return true;
        }
        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hit, float distance = Mathf.Infinity, int layerMask = -1) =>
            Raycast(new Ray(origin, direction), out hit, distance, layerMask);
    }
}
