// Stand-in for UnityEngine (Unity engine): renderers, materials, textures, sprites, Graphics.Blit, ParticleSystem as plain holders (no drawing). Not Unity's code.
using System.Collections.Generic;

namespace UnityEngine
{
    public enum FilterMode { Point = 0, Bilinear = 1, Trilinear = 2 }
    public enum RenderTextureFormat { ARGB32 = 0, Depth = 1, ARGBHalf = 2, Default = 7, DefaultHDR = 9 }

    public class Shader : Object
    {
        public bool isSupported { get { return true; } }
        // No shader library here: any name gives a Shader holding that name.
        public static Shader Find(string name) { return new Shader { name = name }; }
    }

    public class Material : Object
    {
        Dictionary<string, object> props = new Dictionary<string, object>();
        public Shader shader;
        internal Renderer owner; // the renderer this material was instanced for
        public Material(Shader shader) { this.shader = shader; name = shader != null ? shader.name : ""; }
        public Material(Material source)
        {
            shader = source.shader; name = source.name; props = new Dictionary<string, object>(source.props);
        }
        T Get<T>(string key) { object v; return props.TryGetValue(key, out v) && v is T ? (T)v : default(T); }
        public Color color { get { return GetColor("_Color"); } set { SetColor("_Color", value); } }
        public Texture mainTexture { get { return GetTexture("_MainTex"); } set { SetTexture("_MainTex", value); } }
        public void SetColor(string key, Color value) { props[key] = value; }
        public Color GetColor(string key) { object v; return props.TryGetValue(key, out v) && v is Color ? (Color)v : Color.white; }
        public void SetFloat(string key, float value) { props[key] = value; }
        public float GetFloat(string key) { return Get<float>(key); }
        public void SetTexture(string key, Texture value) { props[key] = value; }
        public Texture GetTexture(string key) { return Get<Texture>(key); }
        public void SetVector(string key, Vector4 value) { props[key] = value; }
        public Vector4 GetVector(string key) { return Get<Vector4>(key); }
        public bool HasProperty(string key) { return props.ContainsKey(key); }
    }

    public class Texture : Object
    {
        public virtual int width { get; set; }
        public virtual int height { get; set; }
        public FilterMode filterMode = FilterMode.Bilinear;
    }

    public class Texture2D : Texture
    {
        public Texture2D(int width, int height) { this.width = width; this.height = height; }
    }

    public class RenderTexture : Texture
    {
        static readonly List<RenderTexture> pool = new List<RenderTexture>();
        public int depth;
        public RenderTextureFormat format;
        public RenderTexture(int width, int height, int depth, RenderTextureFormat format = RenderTextureFormat.Default)
        {
            this.width = width; this.height = height; this.depth = depth; this.format = format;
        }
        // What the last Graphics.Blit into this texture used (NOT Unity API: host/test face).
        public Texture blitSource { get; internal set; }
        public Material blitMaterial { get; internal set; }
        public int blitPass { get; internal set; }
        public int blitCount { get; internal set; }

        // A released temporary of the same size, depth and format is handed out again, else a new one.
        public static RenderTexture GetTemporary(int width, int height, int depthBuffer = 0, RenderTextureFormat format = RenderTextureFormat.Default)
        {
            RenderTexture rt = pool.Find(t => t.width == width && t.height == height && t.depth == depthBuffer && t.format == format);
            if (rt == null) return new RenderTexture(width, height, depthBuffer, format) { name = "TempBuffer" };
            pool.Remove(rt);
            return rt;
        }
        public static void ReleaseTemporary(RenderTexture temp) { if (temp != null && !pool.Contains(temp)) pool.Add(temp); }
        // Unity uses this only to silence a warning; nothing to record here.
        public void MarkRestoreExpected() { }
    }

    public static class Graphics
    {
        // Records the blit on the destination (no pixels are drawn).
        public static void Blit(Texture source, RenderTexture dest) { Blit(source, dest, null, -1); }
        public static void Blit(Texture source, RenderTexture dest, Material mat, int pass = -1)
        {
            if (dest == null) return; // Unity: null target = the screen
            dest.blitSource = source; dest.blitMaterial = mat; dest.blitPass = pass; dest.blitCount++;
        }
    }

    public sealed class Sprite : Object
    {
        // Host helper, NOT Unity API: a blank sprite with a name (Unity builds sprites from textures).
        public static Sprite Create(string name) { return new Sprite { name = name }; }
    }

    public class Renderer : Component
    {
        public bool enabled = true;
        public Material sharedMaterial;
        public string sortingLayerName = "Default";
        public int sortingOrder;
        // The first read gives this renderer its own copy of the shared material, as Unity does (a copy of the
        // renderer made by Instantiate makes its own on its first read).
        public Material material
        {
            get
            {
                if (sharedMaterial == null || sharedMaterial.owner != this)
                {
                    Material m = sharedMaterial != null ? new Material(sharedMaterial) : new Material(Shader.Find("Standard"));
                    m.name += " (Instance)"; m.owner = this;
                    sharedMaterial = m;
                }
                return sharedMaterial;
            }
            set { sharedMaterial = value; }
        }
    }

    public class MeshRenderer : Renderer { }

    public class SpriteRenderer : Renderer
    {
        public Sprite sprite;
        public Color color = Color.white;
    }

    public class ParticleSystem : Component
    {
        bool playing, paused;
        public bool isPlaying { get { return playing; } }
        public bool isPaused { get { return paused; } }
        public void Play() { playing = true; paused = false; }
        public void Stop() { playing = false; paused = false; }
        public void Pause() { if (playing) { playing = false; paused = true; } }
    }
}
