// Stand-in for the engine's asset types (textures, sprites, materials, shaders, meshes): plain holders, nothing is drawn.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Texture : Object
    {
        public virtual int width { get; set; }
        public virtual int height { get; set; }
    }

    public class Texture2D : Texture
    {
        public Texture2D(int width, int height) { this.width = width; this.height = height; }

        // The encoded image bytes last loaded (the engine would decode them; here they are only kept).
        public byte[] Data { get; private set; }

        public static Texture2D whiteTexture { get { return new Texture2D(4, 4); } }
        public static Texture2D blackTexture { get { return new Texture2D(4, 4); } }

        public bool LoadImage(byte[] data) { Data = data; return data != null && data.Length > 0; }
        public byte[] EncodeToPNG() { return Data ?? new byte[0]; }
        public void Apply() { }
        public void SetPixel(int x, int y, Color c) { }
        /// <summary>
        /// Pixels are never stored: GetPixel always gives white and SetPixel is ignored, unlike
        /// Unity, which keeps and returns them.
        /// </summary>
        public Color GetPixel(int x, int y) { return Color.white; }
    }

    public class RenderTexture : Texture
    {
        public RenderTexture(int width, int height, int depth) { this.width = width; this.height = height; }
        public static RenderTexture active { get; set; }
        public bool Create() { return true; }
        public void Release() { }
    }

    public class Sprite : Object
    {
        public Texture2D texture { get; private set; }
        public Rect rect { get; private set; }
        public Vector2 pivot { get; private set; }
        public Bounds bounds { get { return new Bounds(Vector3.zero, new Vector3(rect.width / 100f, rect.height / 100f, 0f)); } }

        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot) { return new Sprite { texture = texture, rect = rect, pivot = pivot, name = texture == null ? "" : texture.name }; }
        /// <summary>
        /// pixelsPerUnit is ignored, so bounds always assumes 100; Unity sizes the sprite by the
        /// given value.
        /// </summary>
        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot, float pixelsPerUnit) { return Create(texture, rect, pivot); }
    }

    public class Shader : Object
    {
        public static Shader Find(string name) { return new Shader { name = name }; }
        public static int PropertyToID(string name) { return name.GetHashCode(); }
    }

    public class Material : Object
    {
        private readonly Dictionary<string, object> _values = new Dictionary<string, object>();

        public Material(Shader shader) { this.shader = shader; }
        public Material(Material source) { shader = source.shader; foreach (var p in source._values) _values[p.Key] = p.Value; name = source.name; }

        public Shader shader { get; set; }
        public Color color { get { return GetColor("_Color"); } set { SetColor("_Color", value); } }
        public Texture mainTexture { get { return GetTexture("_MainTex"); } set { SetTexture("_MainTex", value); } }
        public int renderQueue { get; set; }

        public void SetColor(string n, Color c) { _values[n] = c; }
        /// <summary>
        /// Ids are stored under their decimal text, so a value set by id cannot be read back by
        /// name, unlike Unity, where both refer to one property.
        /// </summary>
        public void SetColor(int id, Color c) { _values[id.ToString()] = c; }
        public Color GetColor(string n) { object v; return _values.TryGetValue(n, out v) ? (Color)v : Color.white; }
        public void SetFloat(string n, float f) { _values[n] = f; }
        public void SetFloat(int id, float f) { _values[id.ToString()] = f; }
        public float GetFloat(string n) { object v; return _values.TryGetValue(n, out v) ? (float)v : 0f; }
        public void SetInt(string n, int i) { _values[n] = i; }
        public void SetTexture(string n, Texture t) { _values[n] = t; }
        public void SetTexture(int id, Texture t) { _values[id.ToString()] = t; }
        public Texture GetTexture(string n) { object v; return _values.TryGetValue(n, out v) ? v as Texture : null; }
        public void SetVector(string n, Vector4 v) { _values[n] = v; }
        public bool HasProperty(string n) { return _values.ContainsKey(n); }
        public void EnableKeyword(string k) { }
        public void DisableKeyword(string k) { }
    }

    public sealed class MaterialPropertyBlock
    {
        private readonly Dictionary<string, object> _values = new Dictionary<string, object>();
        public void SetColor(string n, Color c) { _values[n] = c; }
        public void SetColor(int id, Color c) { _values[id.ToString()] = c; }
        public void SetTexture(string n, Texture t) { _values[n] = t; }
        public void SetTexture(int id, Texture t) { _values[id.ToString()] = t; }
        public void SetFloat(string n, float f) { _values[n] = f; }
        public void Clear() { _values.Clear(); }
    }

    public sealed class Mesh : Object
    {
        public Vector3[] vertices { get; set; } = new Vector3[0];
        public int[] triangles { get; set; } = new int[0];
        public Bounds bounds { get; set; }
        public void RecalculateBounds() { }
        public void RecalculateNormals() { }
    }
}
