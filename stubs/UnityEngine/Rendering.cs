// Stands in for Unity's rendering, particles, animation and audio components (UnityEngine.Camera, Renderer family,
// Material, Shader, Mesh, Sprite, Texture2D, RenderTexture, GL, GUI, Gizmos, Canvas, ParticleSystem, Animator,
// Animation, AudioSource): plain holders of their values; nothing is drawn or played.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Camera : Behaviour
    {
        /// <summary>
        /// This stub returns whatever FindObjectOfType gives, with no check of the MainCamera tag
        /// that Unity's Camera.main requires.
        /// </summary>
        public static Camera main => FindObjectOfType<Camera>();
        public float orthographicSize = 5, aspect = 16f / 9f;
        public bool orthographic = true;
        public Rect rect = new Rect(0, 0, 1, 1);
        public RenderTexture targetTexture;
        public void Render() { }
    }

    public class Renderer : Component
    {
        public bool enabled = true;
        public int sortingLayerID, sortingOrder;
        public Material sharedMaterial { get => sharedMaterials.Length > 0 ? sharedMaterials[0] : null; set => sharedMaterials = new[] { value }; }
        public Material[] sharedMaterials = new Material[1];
        public Material material
        {
            get
            {
                if (sharedMaterial != null && !owned) { sharedMaterial = new Material(sharedMaterial); owned = true; }
                return sharedMaterial;
            }
            set => sharedMaterial = value;
        }
        bool owned;
        /// <summary>
        /// Here the getter hands back the shared array itself. Unity's materials getter instead
        /// returns copies, instantiating each material for this renderer.
        /// </summary>
        public Material[] materials { get => sharedMaterials; set => sharedMaterials = value; }
        public Bounds bounds;
        /// <summary>
        /// The block is ignored in this stub. Unity applies its values as per-renderer overrides.
        /// </summary>
        public void SetPropertyBlock(MaterialPropertyBlock block) { }
    }
    public class MeshRenderer : Renderer { }
    public class SkinnedMeshRenderer : Renderer
    {
        readonly Dictionary<int, float> weights = new Dictionary<int, float>();
        public Mesh sharedMesh;
        public void SetBlendShapeWeight(int index, float value) => weights[index] = value;
    }
    public class SpriteRenderer : Renderer
    {
        public Sprite sprite;
        public Color color = Color.white;
    }
    public class LineRenderer : Renderer
    {
        public float widthMultiplier = 1;
        public Color startColor;
        public int positionCount;
        List<Vector3> positions = new List<Vector3>();
        public void SetPosition(int index, Vector3 p) { while (positions.Count <= index) positions.Add(default); positions[index] = p; }
        public Vector3 GetPosition(int index) => index < positions.Count ? positions[index] : default;
    }
    public class SpriteMask : Renderer { public Sprite sprite; }

    public class Shader : Object
    {
        /// <summary>
        /// This stub always returns a new Shader, even for unknown names, where Unity's Shader.Find
        /// returns null.
        /// </summary>
        public static Shader Find(string name) => new Shader { name = name };
        /// <summary>
        /// This uses the string's hash code, so two names can share an id. Unity keeps a unique id
        /// for each property name.
        /// </summary>
        public static int PropertyToID(string name) => name.GetHashCode();
    }

    public class Material : Object
    {
        readonly Dictionary<string, object> values = new Dictionary<string, object>();
        public Shader shader;
        /// <summary>A material written as data (Resources).</summary>
        Material() { }
        public Material(Shader shader) { this.shader = shader; }
        public Material(Material source)
        {
            shader = source.shader;
            name = source.name;
            values = new Dictionary<string, object>(source.values);
        }
        public Color color { get => GetColor("_Color"); set => SetColor("_Color", value); }
        /// <summary>
        /// This is true only after a value has been set under this exact key. Unity's HasProperty
        /// checks the shader's properties.
        /// </summary>
        public bool HasProperty(string name) => values.ContainsKey(name);
        public void SetFloat(string name, float v) => values[name] = v;
        /// <summary>
        /// A value set by id is stored under the id's digits, so reading it by name (or
        /// HasProperty) does not find it. In Unity both refer to the same property.
        /// </summary>
        public void SetFloat(int id, float v) => values[id.ToString()] = v;
        public void SetColor(string name, Color c) => values[name] = c;
        public void SetColor(int id, Color c) => values[id.ToString()] = c;
        public Color GetColor(string name) => values.TryGetValue(name, out var v) ? (Color)v : Color.white;
    }

    public class MaterialPropertyBlock
    {
        readonly Dictionary<int, object> values = new Dictionary<int, object>();
        public void SetFloat(int id, float v) => values[id] = v;
        public void SetFloat(string name, float v) => values[Shader.PropertyToID(name)] = v;
        public void SetColor(int id, Color c) => values[id] = c;
        public void Clear() => values.Clear();
    }

    public class Mesh : Object
    {
        public Vector3[] vertices = new Vector3[0], normals = new Vector3[0];
        /// <summary>Each submesh's triangles (vertex indices, three a triangle).</summary>
        public int[][] subMeshes = { new int[0] };
        /// <summary>All submeshes' triangles; setting them makes one submesh.</summary>
        public int[] triangles { get => subMeshes.Length == 1 ? subMeshes[0] : subMeshes.SelectMany(t => t).ToArray(); set => subMeshes = new[] { value }; }
        public Vector2[] uv = new Vector2[0];
        public Color32[] colors32 = new Color32[0];
        public Vector4[] tangents = new Vector4[0];
        public int subMeshCount => subMeshes.Length;
        public int vertexCount => vertices.Length;
        public Bounds bounds;
        public void GetVertices(List<Vector3> l) { l.Clear(); l.AddRange(vertices); }
        public void GetNormals(List<Vector3> l) { l.Clear(); l.AddRange(normals); }
        public void GetTriangles(List<int> l, int submesh) { l.Clear(); l.AddRange(subMeshes[submesh]); }
        public void GetColors(List<Color32> l) { l.Clear(); l.AddRange(colors32); }
        public void GetTangents(List<Vector4> l) { l.Clear(); l.AddRange(tangents); }
        /// <summary>
        /// The channel is ignored in both GetUVs and SetUVs, so all channels share one array. Unity
        /// keeps each UV channel separate.
        /// </summary>
        public void GetUVs(int channel, List<Vector2> l) { l.Clear(); l.AddRange(uv); }
        public void SetVertices(List<Vector3> l) => vertices = l.ToArray();
        public void SetNormals(List<Vector3> l) => normals = l.ToArray();
        public void SetTriangles(List<int> l, int submesh) => subMeshes[submesh] = l.ToArray();
        public void SetColors(List<Color32> l) => colors32 = l.ToArray();
        public void SetTangents(List<Vector4> l) => tangents = l.ToArray();
        public void SetUVs(int channel, List<Vector2> l) => uv = l.ToArray();
        public int[] GetTriangles(int submesh) => subMeshes[submesh];
        public void Clear() { vertices = normals = new Vector3[0]; subMeshes = new[] { new int[0] }; uv = new Vector2[0]; colors32 = new Color32[0]; tangents = new Vector4[0]; }
    }

    public class MeshFilter : Component
    {
        public Mesh sharedMesh;
        bool owned;
        public Mesh mesh
        {
            get
            {
                if (sharedMesh != null && !owned) { sharedMesh = (Mesh)Instantiate(sharedMesh); owned = true; }
                return sharedMesh;
            }
            set { sharedMesh = value; owned = true; }
        }
    }

    public class Texture : Object
    {
        public virtual int width { get; set; }
        public virtual int height { get; set; }
    }

    public enum TextureFormat { Alpha8 = 1, RGB24 = 3, RGBA32 = 4, ARGB32 = 5 }

    public class Texture2D : Texture
    {
        public Texture2D(int width, int height) { this.width = width; this.height = height; }
        public Texture2D(int width, int height, TextureFormat format, bool mipChain) : this(width, height) { }
        public bool Resize(int width, int height) { this.width = width; this.height = height; return true; }
        public void ReadPixels(Rect source, int destX, int destY) { }
        public void Apply() { }
    }

    public class RenderTexture : Texture
    {
        public static RenderTexture active;
        public RenderTexture(int width, int height, int depth) { this.width = width; this.height = height; }
        public void Release() { }
    }

    public static class ImageConversion
    {
        // No pixels are rendered here: the encoders give an empty image of the texture's size.
        public static byte[] EncodeToPNG(this Texture2D tex) => new byte[0];
        public static byte[] EncodeToJPG(this Texture2D tex, int quality) => new byte[0];
    }

    public class Sprite : Object
    {
        public Rect rect;
        public float pixelsPerUnit = 100;
        public Texture2D texture;
        public Vector2 pivot;
        public Bounds bounds;
    }

    public static class GL { public static void Clear(bool clearDepth, bool clearColor, Color backgroundColor) { } }
    public static class GUI { public static void Label(Rect position, string text) { } }
    public static class Gizmos
    {
        public static Color color;
        public static Matrix4x4 matrix = Matrix4x4.identity;
        public static void DrawLine(Vector3 from, Vector3 to) { }
        public static void DrawRay(Vector3 from, Vector3 direction) { }
        public static void DrawSphere(Vector3 center, float radius) { }
        public static void DrawWireSphere(Vector3 center, float radius) { }
        public static void DrawWireCube(Vector3 center, Vector3 size) { }
    }

    public class Canvas : Behaviour
    {
        public Camera worldCamera;
        public float scaleFactor = 1;
        public int sortingOrder;
    }
    public class CanvasGroup : Behaviour { }

    public enum ParticleSystemCustomData { Custom1, Custom2 }
    public class ParticleSystem : Component
    {
        public struct Particle
        {
            public Vector3 position, velocity;
            public float remainingLifetime;
            public Color32 startColor;
        }
        public struct MinMaxGradient
        {
            public Gradient gradient;
            public Color color;
            public static implicit operator MinMaxGradient(Gradient g) => new MinMaxGradient { gradient = g };
        }
        public struct MainModule
        {
            internal ParticleSystem system;
            public int maxParticles { get => system.maxParticles; set => system.maxParticles = value; }
            public MinMaxGradient startColor { get => system.startColor; set => system.startColor = value; }
            public float simulationSpeed { get => system.simulationSpeed; set => system.simulationSpeed = value; }
        }
        public struct ColorOverLifetimeModule
        {
            internal ParticleSystem system;
            public MinMaxGradient color { get => system.lifetimeColor; set => system.lifetimeColor = value; }
            /// <summary>
            /// Because this is a plain field on a copied struct, setting it is lost. In Unity,
            /// setting enabled on a module changes the system.
            /// </summary>
            public bool enabled;
        }
        int maxParticles = 1000;
        float simulationSpeed = 1;
        MinMaxGradient startColor, lifetimeColor = new MinMaxGradient { gradient = new Gradient() };
        Particle[] particles = new Particle[0];
        readonly List<Vector4>[] custom = { new List<Vector4>(), new List<Vector4>() };
        public MainModule main => new MainModule { system = this };
        public ColorOverLifetimeModule colorOverLifetime => new ColorOverLifetimeModule { system = this };
        public bool isPlaying { get; private set; }
        public void Play() => isPlaying = true;
        public void Play(bool withChildren) => isPlaying = true;
        public void Stop() => isPlaying = false;
        public void Clear() => particles = new Particle[0];
        public int GetParticles(Particle[] target) { var n = Math.Min(target.Length, particles.Length); Array.Copy(particles, target, n); return n; }
        public void SetParticles(Particle[] source, int size) { particles = new Particle[size]; Array.Copy(source, particles, size); }
        public int GetCustomParticleData(List<Vector4> data, ParticleSystemCustomData stream) { data.Clear(); data.AddRange(custom[(int)stream]); while (data.Count < particles.Length) data.Add(default); return data.Count; }
        public void SetCustomParticleData(List<Vector4> data, ParticleSystemCustomData stream) { custom[(int)stream].Clear(); custom[(int)stream].AddRange(data); }
    }

    public struct GradientColorKey
    {
        public Color color;
        public float time;
        public GradientColorKey(Color col, float time) { color = col; this.time = time; }
    }
    [Serializable]
    public class Gradient
    {
        public GradientColorKey[] colorKeys = { new GradientColorKey(Color.white, 0) };
    }

    public class Animator : Behaviour
    {
        public void SetTrigger(string name) { }
        public void Play(string state) { }
        public float speed = 1;
    }

    public class AnimationClip : Object { public float length; }
    public class AnimationState
    {
        public float time, speed = 1;
        public string name;
    }
    public class Animation : Behaviour
    {
        readonly Dictionary<string, AnimationState> states = new Dictionary<string, AnimationState>();
        public AnimationClip clip;
        /// <summary>
        /// An unknown name creates a new state here. Unity returns null when no clip has that name.
        /// </summary>
        public AnimationState this[string name] => states.TryGetValue(name, out var s) ? s : states[name] = new AnimationState { name = name };
    }

    public class AudioClip : Object { public float length; }
    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public float volume = 1, pitch = 1, time;
        public bool loop;
        public Audio.AudioMixerGroup outputAudioMixerGroup;
        public bool isPlaying { get; private set; }
        public void Play() => isPlaying = true;
        public void Stop() => isPlaying = false;
        public void Pause() => isPlaying = false;
        public void UnPause() => isPlaying = true;
    }
}

namespace UnityEngine.Audio
{
    public class AudioMixerGroup : Object { }
    public class AudioMixer : Object
    {
        readonly Dictionary<string, float> values = new Dictionary<string, float>();
        /// <summary>
        /// This always returns true. Unity's AudioMixer.SetFloat returns false for a parameter that
        /// is not exposed.
        /// </summary>
        public bool SetFloat(string name, float value) { values[name] = value; return true; }
    }
}
