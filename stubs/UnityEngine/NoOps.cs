// Stand-in for UnityEngine's rendering, audio, animation, particles and physics: plain no-op objects; the Android bridge
// hands its calls to a registered native side.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public enum CameraClearFlags { Skybox = 1, Color = 2, SolidColor = 2, Depth = 3, Nothing = 4 }
    public enum FogMode { Linear = 1, Exponential, ExponentialSquared }
    public enum WrapMode { Once = 1, Loop = 2, PingPong = 4, Default = 0, ClampForever = 8, Clamp = 1 }
    public enum PlayMode { StopSameLayer = 0, StopAll = 4 }
    public enum QueueMode { CompleteOthers = 0, PlayNow = 5 }
    public enum TextureFormat { Alpha8 = 1, ARGB4444 = 2, RGB24 = 3, RGBA32 = 4, ARGB32 = 5 }
    public enum RenderTextureFormat { ARGB32 = 0, Depth = 1, Default = 7 }

    public class Camera : Behaviour
    {
        static readonly List<Camera> cameras = new List<Camera>();
        public Camera() { cameras.Add(this); }
        public static Camera main => cameras.Find(c => c && !c.gameObject.isAsset && c.CompareTag("MainCamera") && c.isActiveAndEnabled);
        public static Camera current => null;
        public static Camera[] allCameras => cameras.FindAll(c => c && !c.gameObject.isAsset && c.isActiveAndEnabled).ToArray();
        public static int allCamerasCount => allCameras.Length;
        public float fieldOfView { get; set; } = 60f;
        public float orthographicSize { get; set; } = 1f;
        public bool orthographic { get; set; }
        public float nearClipPlane { get; set; } = 0.3f;
        public float farClipPlane { get; set; } = 1000f;
        public float depth { get; set; }
        float? aspectSet;
        public float aspect { get => aspectSet ?? (float)Screen.width / Screen.height; set => aspectSet = value; }
        public int cullingMask { get; set; } = -1;
        public int eventMask { get; set; } = -1;
        public Color backgroundColor { get; set; }
        public CameraClearFlags clearFlags { get; set; } = CameraClearFlags.Skybox;
        public Rect rect { get; set; } = new Rect(0, 0, 1, 1);
        /// <summary>
        /// Setting pixelRect is ignored in this stub. Unity instead changes the camera's rect to
        /// match.
        /// </summary>
        public Rect pixelRect { get => new Rect(rect.x * Screen.width, rect.y * Screen.height, rect.width * Screen.width, rect.height * Screen.height); set { } }
        public float pixelWidth => pixelRect.width;
        public float pixelHeight => pixelRect.height;
        public RenderTexture targetTexture { get; set; }
        public bool useOcclusionCulling { get; set; }

        // Orthographic mapping: the camera sees orthographicSize * 2 world units of height around its position.
        public Vector3 WorldToScreenPoint(Vector3 p)
        {
            // Every camera maps orthographically here, even when orthographic is false. Unity uses
            // a perspective projection from fieldOfView in that case. Because of this,
            // ScreenPointToRay here always casts parallel rays along transform.forward.
            var l = transform.InverseTransformPoint(p);
            float h = Screen.height, s = h / (2f * orthographicSize);
            return new Vector3(l.x * s + Screen.width / 2f, l.y * s + h / 2f, l.z);
        }
        public Vector3 ScreenToWorldPoint(Vector3 p)
        {
            float h = Screen.height, s = (2f * orthographicSize) / h;
            return transform.TransformPoint(new Vector3((p.x - Screen.width / 2f) * s, (p.y - h / 2f) * s, p.z));
        }
        public Vector3 WorldToViewportPoint(Vector3 p) { var s = WorldToScreenPoint(p); return new Vector3(s.x / Screen.width, s.y / Screen.height, s.z); }
        public Vector3 ViewportToWorldPoint(Vector3 p) => ScreenToWorldPoint(new Vector3(p.x * Screen.width, p.y * Screen.height, p.z));
        public Vector3 ScreenToViewportPoint(Vector3 p) => new Vector3(p.x / Screen.width, p.y / Screen.height, p.z);
        public Vector3 ViewportToScreenPoint(Vector3 p) => new Vector3(p.x * Screen.width, p.y * Screen.height, p.z);
        public Ray ScreenPointToRay(Vector3 p) => new Ray(ScreenToWorldPoint(new Vector3(p.x, p.y, 0)), transform.forward);
        public Ray ViewportPointToRay(Vector3 p) => ScreenPointToRay(ViewportToScreenPoint(p));
        /// <summary>
        /// Render draws nothing in this stub, unlike Unity, which renders the camera once.
        /// </summary>
        public void Render() { }
    }

    public class Renderer : Component
    {
        public bool enabled { get; set; } = true;
        public Material material { get; set; } = new Material((Shader)null);
        public Material sharedMaterial { get => material; set => material = value; }
        /// <summary>
        /// materials always holds one material here, and setting it keeps only the first entry.
        /// Unity keeps one material per submesh. sharedMaterial is also the same object as
        /// material, whereas Unity's material getter makes a copy for the renderer.
        /// </summary>
        public Material[] materials { get => new[] { material }; set { if (value != null && value.Length > 0) material = value[0]; } }
        public Material[] sharedMaterials { get => materials; set => materials = value; }
        /// <summary>
        /// bounds is a zero-size box at the transform's position, and isVisible is always false.
        /// Unity measures the drawn mesh and reports whether any camera sees it.
        /// </summary>
        public Bounds bounds => new Bounds(transform.position, Vector3.zero);
        public bool isVisible => false;
        public int sortingOrder { get; set; }
        public int sortingLayerID { get; set; }
        public string sortingLayerName { get; set; } = "Default";
        public int lightmapIndex { get; set; } = -1;
        public Vector4 lightmapScaleOffset { get; set; }
        public bool castShadows { get; set; }
        public bool receiveShadows { get; set; }
        public bool useLightProbes { get; set; }
    }
    public class MeshRenderer : Renderer { }

    public class Shader : Object
    {
        /// <summary>
        /// Find gives a new shader for any name in this stub. Unity gives null when no shader has
        /// that name.
        /// </summary>
        public static Shader Find(string name) => new Shader { name = name };
        public static int PropertyToID(string name) => name.GetHashCode();
        public int renderQueue => 2000;
    }

    public class Material : Object
    {
        readonly Dictionary<string, object> props = new Dictionary<string, object>();
        public Material(Shader shader) { this.shader = shader; }
        public Material(Material source) { shader = source?.shader; }
        public Shader shader { get; set; }
        public Color color { get => GetColor("_Color"); set => SetColor("_Color", value); }
        public Texture mainTexture { get => GetTexture("_MainTex"); set => SetTexture("_MainTex", value); }
        public Vector2 mainTextureOffset { get; set; }
        public Vector2 mainTextureScale { get; set; } = Vector2.one;
        public int renderQueue { get; set; } = 2000;
        /// <summary>
        /// HasProperty is true here only after a Set call for that name, while Unity asks the
        /// shader. SetTextureOffset, SetTextureScale and CopyPropertiesFromMaterial do nothing
        /// here.
        /// </summary>
        public bool HasProperty(string name) => props.ContainsKey(name);
        public void SetColor(string name, Color c) => props[name] = c;
        public Color GetColor(string name) => props.TryGetValue(name, out var v) ? (Color)v : Color.white;
        public void SetFloat(string name, float f) => props[name] = f;
        public float GetFloat(string name) => props.TryGetValue(name, out var v) ? (float)v : 0f;
        public void SetInt(string name, int i) => props[name] = (float)i;
        public void SetVector(string name, Vector4 v) => props[name] = v;
        public void SetTexture(string name, Texture t) => props[name] = t;
        public Texture GetTexture(string name) => props.TryGetValue(name, out var v) ? (Texture)v : null;
        public void SetTextureOffset(string name, Vector2 offset) { }
        public void SetTextureScale(string name, Vector2 scale) { }
        public void CopyPropertiesFromMaterial(Material m) { }
    }

    public class Texture : Object
    {
        public virtual int width { get; set; }
        public virtual int height { get; set; }
    }

    public class Texture2D : Texture
    {
        public Texture2D(int width, int height) { this.width = width; this.height = height; }
        public Texture2D(int width, int height, TextureFormat format, bool mipmap) : this(width, height) { }
        internal Texture2D() { }
        public TextureFormat format => TextureFormat.RGBA32;
        /// <summary>
        /// LoadImage decodes nothing and leaves width and height as they were, while Unity resizes
        /// the texture to the image. Pixel reads give clear colours, and EncodeToPNG gives an empty
        /// array.
        /// </summary>
        public bool LoadImage(byte[] data) => true;
        public void SetPixel(int x, int y, Color c) { }
        public Color GetPixel(int x, int y) => Color.clear;
        public void SetPixels(Color[] colors) { }
        public Color[] GetPixels() => new Color[width * height];
        public Color[] GetPixels(int x, int y, int w, int h) => new Color[w * h];
        public void SetPixels(int x, int y, int w, int h, Color[] colors) { }
        public void ReadPixels(Rect source, int destX, int destY) { }
        public void Apply() { }
        public void Apply(bool updateMipmaps) { }
        public byte[] EncodeToPNG() => new byte[0];
        public bool Resize(int w, int h) { width = w; height = h; return true; }
    }

    public class RenderTexture : Texture
    {
        public RenderTexture(int width, int height, int depth) { this.width = width; this.height = height; this.depth = depth; }
        public RenderTexture(int width, int height, int depth, RenderTextureFormat format) : this(width, height, depth) { }
        internal RenderTexture() { }
        public static RenderTexture active { get; set; }
        public int depth { get; set; }
        public bool Create() => true;
        public void Release() { }
        public bool IsCreated() => true;
        public static RenderTexture GetTemporary(int w, int h, int d = 0) => new RenderTexture(w, h, d);
        public static void ReleaseTemporary(RenderTexture t) { }
    }

    public class Font : Object
    {
        public Material material { get; set; }
    }

    public enum LightmapsMode { NonDirectional = 0, CombinedDirectional = 1, Single = 0, Dual = 1, Directional = 2 }

    public class LightProbes : Object { }

    public static class RenderSettings
    {
        public static bool fog { get; set; }
        public static FogMode fogMode { get; set; } = FogMode.Linear;
        public static Color fogColor { get; set; }
        public static float fogDensity { get; set; }
        public static float fogStartDistance { get; set; }
        public static float fogEndDistance { get; set; }
        public static Color ambientLight { get; set; }
    }

    public static class LightmapSettings
    {
        public static LightmapData[] lightmaps { get; set; } = new LightmapData[0];
        public static LightProbes lightProbes { get; set; }
        public static LightmapsMode lightmapsMode { get; set; }
    }
    public class LightmapData
    {
        public Texture2D lightmapFar { get; set; }
        public Texture2D lightmapNear { get; set; }
    }

    public static class StaticBatchingUtility
    {
        public static void Combine(GameObject staticBatchRoot) { }
    }

    // ---- audio ----

    public class AudioClip : Object
    {
        public float length => 0f;
        public int samples => 0;
        public int channels => 1;
        public int frequency => 44100;
    }

    public class AudioListener : Behaviour { }

    public class AudioSource : Behaviour
    {
        public AudioClip clip { get; set; }
        public float volume { get; set; } = 1f;
        public float pitch { get; set; } = 1f;
        public bool loop { get; set; }
        public bool mute { get; set; }
        public bool playOnAwake { get; set; } = true;
        public bool ignoreListenerVolume { get; set; }
        public float time { get; set; }
        public bool isPlaying => false;
        public void Play() { }
        public void Play(ulong delay) { }
        public void PlayOneShot(AudioClip c) { }
        public void PlayOneShot(AudioClip c, float volumeScale) { }
        public void Stop() { }
        public void Pause() { }
        public static void PlayClipAtPoint(AudioClip c, Vector3 p) { }
        public static void PlayClipAtPoint(AudioClip c, Vector3 p, float volume) { }
    }

    // ---- animation and particles ----

    public class AnimationState
    {
        public string name { get; set; }
        public float time { get; set; }
        public float normalizedTime { get; set; }
        public float speed { get; set; } = 1f;
        public float length => 0f;
        public float weight { get; set; }
        public int layer { get; set; }
        public bool enabled { get; set; }
        public WrapMode wrapMode { get; set; }
    }

    public class AnimationClip : Object { public float length => 0f; }

    /// <summary>Answers a state for any clip name; nothing plays.</summary>
    public class Animation : Behaviour, IEnumerable
    {
        readonly Dictionary<string, AnimationState> states = new Dictionary<string, AnimationState>();
        public bool playAutomatically { get; set; } = true;
        /// <summary>An animation with no clip set answers an empty one (length 0), as its callers read its length.</summary>
        public AnimationClip clip { get; set; } = new AnimationClip();
        public WrapMode wrapMode { get; set; }
        public bool isPlaying => false;
        public int GetClipCount() => states.Count;
        public AnimationClip GetClip(string name) => null;
        public AnimationState this[string name]
        {
            get
            {
                // Any name gets a state here, while Unity's indexer gives null for a clip the
                // animation does not hold. Likewise Play answers true even with no clip, where
                // Unity answers false.
                if (!states.TryGetValue(name, out var s)) states[name] = s = new AnimationState { name = name };
                return s;
            }
        }
        public IEnumerator GetEnumerator() => states.Values.GetEnumerator();
        public bool Play() => true;
        public bool Play(PlayMode mode) => true;
        public bool Play(string animation) => true;
        public bool Play(string animation, PlayMode mode) => true;
        public void PlayQueued(string animation) { }
        public void PlayQueued(string animation, QueueMode queue) { }
        public void CrossFade(string animation) { }
        public void CrossFade(string animation, float fadeLength) { }
        public void CrossFade(string animation, float fadeLength, PlayMode mode) { }
        public AnimationState CrossFadeQueued(string animation) => this[animation];
        public AnimationState CrossFadeQueued(string animation, float fadeLength) => this[animation];
        public AnimationState CrossFadeQueued(string animation, float fadeLength, QueueMode queue) => this[animation];
        public AnimationState CrossFadeQueued(string animation, float fadeLength, QueueMode queue, PlayMode mode) => this[animation];
        public void Stop() { }
        public void Stop(string name) { }
        public void Sample() { }
        public bool IsPlaying(string name) => false;
    }

    public struct Keyframe
    {
        public float time { get; set; }
        public float value { get; set; }
        public float inTangent { get; set; }
        public float outTangent { get; set; }
        public Keyframe(float time, float value) : this(time, value, 0, 0) { }
        public Keyframe(float time, float value, float inTangent, float outTangent)
        {
            this.time = time; this.value = value; this.inTangent = inTangent; this.outTangent = outTangent;
        }
    }

    /// <summary>Hermite curve through its keys (used by tweens).</summary>
    [Serializable]
    public class AnimationCurve
    {
        public Keyframe[] keys;
        public AnimationCurve() : this(new Keyframe[0]) { }
        public AnimationCurve(params Keyframe[] keys) { this.keys = keys ?? new Keyframe[0]; }
        public int length => keys.Length;
        public Keyframe this[int index] => keys[index];
        public WrapMode preWrapMode { get; set; }
        public WrapMode postWrapMode { get; set; }
        public static AnimationCurve Linear(float t0, float v0, float t1, float v1)
        {
            float d = (v1 - v0) / (t1 - t0);
            return new AnimationCurve(new Keyframe(t0, v0, 0, d), new Keyframe(t1, v1, d, 0));
        }
        public static AnimationCurve EaseInOut(float t0, float v0, float t1, float v1) => new AnimationCurve(new Keyframe(t0, v0), new Keyframe(t1, v1));
        public int AddKey(float time, float value)
        {
            // A key at a time that already has one is added beside it here. Unity's AddKey adds
            // nothing and returns -1 in that case.
            var l = new List<Keyframe>(keys) { new Keyframe(time, value) };
            l.Sort((a, b) => a.time.CompareTo(b.time));
            keys = l.ToArray();
            return l.FindIndex(k => k.time == time);
        }
        public float Evaluate(float t)
        {
            // preWrapMode and postWrapMode are not applied, so times outside the keys give the
            // first or last value. Unity loops or ping-pongs when those modes are set.
            if (keys.Length == 0) return 0;
            if (t <= keys[0].time) return keys[0].value;
            for (int i = 1; i < keys.Length; i++)
            {
                Keyframe a = keys[i - 1], b = keys[i];
                if (t > b.time) continue;
                float dt = b.time - a.time;
                if (dt <= 0) return b.value;
                float s = (t - a.time) / dt, s2 = s * s, s3 = s2 * s;
                return (2 * s3 - 3 * s2 + 1) * a.value + (s3 - 2 * s2 + s) * dt * a.outTangent
                    + (-2 * s3 + 3 * s2) * b.value + (s3 - s2) * dt * b.inTangent;
            }
            return keys[keys.Length - 1].value;
        }
    }

    public class ParticleSystemRenderer : Renderer
    {
        public float lengthScale { get; set; } = 2f;
        public float velocityScale { get; set; }
    }

    public class ParticleSystem : Component
    {
        public bool isPlaying => false;
        public bool isStopped => true;
        public bool loop { get; set; }
        public bool playOnAwake { get; set; }
        public float duration => 0f;
        public float startSize { get; set; } = 1f;
        public float startSpeed { get; set; }
        public float startLifetime { get; set; }
        public float startDelay { get; set; }
        public float playbackSpeed { get; set; } = 1f;
        public float time { get; set; }
        public Color startColor { get; set; } = Color.white;
        public float emissionRate { get; set; }
        public bool enableEmission { get; set; } = true;
        public int particleCount => 0;
        public int maxParticles { get; set; }
        public float gravityModifier { get; set; }
        public void Play() { }
        public void Play(bool withChildren) { }
        public void Stop() { }
        public void Stop(bool withChildren) { }
        public void Pause() { }
        public void Pause(bool withChildren) { }
        public void Clear() { }
        public void Clear(bool withChildren) { }
        public void Simulate(float t) { }
        public void Emit(int count) { }
        public bool IsAlive() => false;
        public bool IsAlive(bool withChildren) => false;
    }

    // ---- physics ----

    public class Collider : Component
    {
        public bool enabled { get; set; } = true;
        public bool isTrigger { get; set; }
        /// <summary>A box collider's box moved and scaled with its transform (rotation left out); other kinds are a point.</summary>
        public Bounds bounds => this is BoxCollider box ? new Bounds(transform.TransformPoint(box.center), Vector3.Scale(box.size, transform.lossyScale))
            : new Bounds(transform.position, Vector3.zero);
        public bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance)
        {
            hitInfo = default;
            if (!enabled || !gameObject.activeInHierarchy || !bounds.IntersectRay(ray, out float distance) || distance > maxDistance) return false;
            // normal is left zero here, unlike Unity, which fills it with the surface normal at
            // the hit.
            hitInfo = new RaycastHit { collider = this, point = ray.GetPoint(distance), distance = distance };
            return true;
        }
    }

    public class BoxCollider : Collider
    {
        public Vector3 center { get; set; }
        public Vector3 size { get; set; } = Vector3.one;
    }

    public struct RaycastHit
    {
        public Collider collider { get; set; }
        public Vector3 point { get; set; }
        public Vector3 normal { get; set; }
        public float distance { get; set; }
        public Transform transform => collider != null ? collider.transform : null;
    }

    /// <summary>No physics world: rays hit nothing.</summary>
    public static class Physics
    {
        public const int DefaultRaycastLayers = -5;
        public static bool Raycast(Ray ray, out RaycastHit hitInfo) { hitInfo = default; return false; }
        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance) { hitInfo = default; return false; }
        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance, int layerMask) { hitInfo = default; return false; }
        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance) { hitInfo = default; return false; }
        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance, int layerMask) { hitInfo = default; return false; }
        public static bool Raycast(Ray ray, float maxDistance) => false;
        public static bool Raycast(Ray ray, float maxDistance, int layerMask) => false;
        public static RaycastHit[] RaycastAll(Ray ray) => new RaycastHit[0];
        public static RaycastHit[] RaycastAll(Ray ray, float maxDistance) => new RaycastHit[0];
        public static RaycastHit[] RaycastAll(Ray ray, float maxDistance, int layerMask) => new RaycastHit[0];
    }

    // ---- Android bridge: calls go to the native side the host registers (AndroidJavaObject.Native); with none
    // registered it answers as if no device were there ----

    public class AndroidJavaObject : IDisposable
    {
        /// <summary>The native side: (class or object name, method or field, args) gives the answer (null for none).</summary>
        public static Func<string, string, object[], object> Native;
        static readonly List<Action> sent = new List<Action>();

        public readonly string className;
        public AndroidJavaObject(string className, params object[] args) { this.className = className; }
        object Ask(string name, object[] args) => Native?.Invoke(className, name, args ?? new object[0]);
        static T As<T>(object answer) => answer is T t ? t : answer == null ? default : (T)Convert.ChangeType(answer, typeof(T));
        public void Call(string methodName, params object[] args) => Ask(methodName, args);
        public T Call<T>(string methodName, params object[] args) => As<T>(Ask(methodName, args));
        public void CallStatic(string methodName, params object[] args) => Ask(methodName, args);
        public T CallStatic<T>(string methodName, params object[] args) => As<T>(Ask(methodName, args));
        public T Get<T>(string fieldName) => As<T>(Ask(fieldName, null));
        /// <summary>
        /// Set and SetStatic drop the value without reaching Native, and the constructor's args are
        /// not passed on either. Unity writes the Java field and passes the arguments to the Java
        /// constructor.
        /// </summary>
        public void Set<T>(string fieldName, T val) { }
        public T GetStatic<T>(string fieldName) => As<T>(Ask(fieldName, null));
        public void SetStatic<T>(string fieldName, T val) { }
        public void Dispose() { }

        /// <summary>As the native UnitySendMessage: the object's method gets the text on the next frame (any thread may send).</summary>
        public static void UnitySendMessage(string objectName, string methodName, string message)
        {
            lock (sent) sent.Add(() => GameObject.Find(objectName)?.SendMessage(methodName, message, SendMessageOptions.DontRequireReceiver));
        }

        internal static void DeliverSent()
        {
            Action[] now;
            lock (sent) { now = sent.ToArray(); sent.Clear(); }
            foreach (var a in now) a();
        }
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) : base(className) { }
    }

    // ---- immediate-mode GUI: draws nothing ----

    public enum EventType { MouseDown = 0, MouseUp = 1, MouseMove = 2, MouseDrag = 3, KeyDown = 4, KeyUp = 5, ScrollWheel = 6, Repaint = 7, Layout = 8, Ignore = 11, Used = 12 }

    public class Event
    {
        public static Event current { get; set; } = new Event();
        public EventType type { get; set; } = EventType.Repaint;
        public Vector2 mousePosition { get; set; }
        public Vector2 delta { get; set; }
        public KeyCode keyCode { get; set; }
        public char character { get; set; }
        public int button { get; set; }
        public bool shift { get; set; }
        public bool control { get; set; }
        public bool alt { get; set; }
        public void Use() => type = EventType.Used;
    }

    public static class GUILayout
    {
        public static bool Button(string text, params object[] options) => false;
    }
}
