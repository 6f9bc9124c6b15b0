// Stand-in for the engine's renderers and lights: plain holders of what is set; nothing is drawn.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Renderer : Component
    {
        [SerializeField] private bool m_Enabled = true;
        [SerializeField] private Material[] m_Materials = new Material[0];
        private MaterialPropertyBlock _block;

        public bool enabled { get { return m_Enabled; } set { m_Enabled = value; } }
        /// <summary>
        /// True whenever the renderer is enabled and active, with no camera check, unlike Unity,
        /// where it means some camera sees it.
        /// </summary>
        public bool isVisible { get { return m_Enabled && gameObject.activeInHierarchy; } }
        /// <summary>
        /// Returns the stored material itself, where Unity hands back a per-renderer copy.
        /// </summary>
        public Material material { get { return m_Materials.Length > 0 ? m_Materials[0] : null; } set { if (m_Materials.Length == 0) m_Materials = new Material[1]; m_Materials[0] = value; } }
        public Material sharedMaterial { get { return material; } set { material = value; } }
        public Material[] materials { get { return (Material[])m_Materials.Clone(); } set { m_Materials = value == null ? new Material[0] : (Material[])value.Clone(); } }
        public Material[] sharedMaterials { get { return materials; } set { materials = value; } }
        /// <summary>
        /// Centred on the transform with its lossy scale as size; no mesh bounds are used.
        /// </summary>
        public Bounds bounds { get { return new Bounds(transform.position, transform.lossyScale); } }
        public int sortingOrder { get; set; }
        public bool receiveShadows { get; set; }

        public void SetMaterials(List<Material> mats) { materials = mats.ToArray(); }
        public void GetMaterials(List<Material> mats) { mats.Clear(); mats.AddRange(m_Materials); }
        public void SetPropertyBlock(MaterialPropertyBlock block) { _block = block; }
        public void SetPropertyBlock(MaterialPropertyBlock block, int materialIndex) { _block = block; }
        /// <summary>
        /// Leaves the block untouched, where Unity fills it with the renderer's values.
        /// </summary>
        public void GetPropertyBlock(MaterialPropertyBlock block) { }
        public bool HasPropertyBlock() { return _block != null; }
    }

    public class MeshRenderer : Renderer { }

    public class SkinnedMeshRenderer : Renderer
    {
        public Mesh sharedMesh { get; set; }
        public Transform rootBone { get; set; }
        public Transform[] bones { get; set; } = new Transform[0];
    }

    public sealed class MeshFilter : Component
    {
        public Mesh mesh { get; set; }
        public Mesh sharedMesh { get { return mesh; } set { mesh = value; } }
    }

    public sealed class Light : Behaviour
    {
        public Color color { get; set; } = Color.white;
        public float intensity { get; set; } = 1f;
        public float range { get; set; } = 10f;
    }

    public static class Gizmos
    {
        public static Color color { get; set; }
        public static Matrix4x4 matrix { get; set; }
        public static void DrawCube(Vector3 center, Vector3 size) { }
        public static void DrawWireCube(Vector3 center, Vector3 size) { }
        public static void DrawSphere(Vector3 center, float radius) { }
        public static void DrawWireSphere(Vector3 center, float radius) { }
        public static void DrawLine(Vector3 from, Vector3 to) { }
        public static void DrawRay(Vector3 from, Vector3 direction) { }
        public static void DrawRay(Ray r) { }
    }

    public struct Matrix4x4
    {
        public Vector3 Position;
        public Quaternion Rotation;
        public Vector3 Scale;

        public static Matrix4x4 identity { get { return TRS(Vector3.zero, Quaternion.identity, Vector3.one); } }
        public static Matrix4x4 TRS(Vector3 pos, Quaternion q, Vector3 s) { return new Matrix4x4 { Position = pos, Rotation = q, Scale = s }; }
        public Vector3 MultiplyPoint3x4(Vector3 p) { return Rotation * Vector3.Scale(Scale, p) + Position; }
        public Vector3 MultiplyPoint(Vector3 p) { return MultiplyPoint3x4(p); }
    }
}
