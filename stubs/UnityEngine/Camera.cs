// Stand-in for UnityEngine.Camera (engine): nothing is rendered; Camera.main and a plain pinhole projection.
using System;
using System.Linq;

namespace UnityEngine
{
    public sealed class Camera : Behaviour
    {
        [SerializeField] private float m_FieldOfView = 60f;

        public float fieldOfView { get { return m_FieldOfView; } set { m_FieldOfView = value; } }
        public float nearClipPlane { get; set; } = 0.3f;
        public float farClipPlane { get; set; } = 1000f;
        public float orthographicSize { get; set; } = 5f;
        public bool orthographic { get; set; }
        public float depth { get; set; }
        public int cullingMask { get; set; } = -1;
        public Color backgroundColor { get; set; }
        public RenderTexture targetTexture { get; set; }
        public int pixelWidth { get { return Screen.width; } }
        public int pixelHeight { get { return Screen.height; } }
        public float aspect { get { return (float)pixelWidth / pixelHeight; } }

        public static Camera main
        {
            get { return FindObjectsOfType<Camera>().FirstOrDefault(c => c.enabled && c.CompareTag("MainCamera")); }
        }

        public static Camera[] allCameras { get { return FindObjectsOfType<Camera>().Where(c => c.enabled).ToArray(); } }

        /// <summary>
        /// Draws nothing; Unity renders the camera.
        /// </summary>
        public void Render() { }

        public Ray ViewportPointToRay(Vector3 p)
        {
            // The orthographic flag is ignored: rays here always spread from the camera, while an
            // orthographic Unity camera casts parallel rays.
            float h = (float)Math.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad), w = h * aspect;
            Vector3 local = new Vector3((p.x * 2f - 1f) * w, (p.y * 2f - 1f) * h, 1f);
            return new Ray(transform.position, transform.rotation * local);
        }

        public Ray ScreenPointToRay(Vector3 p) { return ViewportPointToRay(ScreenToViewportPoint(p)); }

        public Vector3 WorldToViewportPoint(Vector3 world)
        {
            Vector3 local = Quaternion.Inverse(transform.rotation) * (world - transform.position);
            float h = (float)Math.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad), w = h * aspect;
            if (Math.Abs(local.z) < 1e-6f) return new Vector3(0.5f, 0.5f, local.z);
            return new Vector3((local.x / local.z / w + 1f) * 0.5f, (local.y / local.z / h + 1f) * 0.5f, local.z);
        }

        public Vector3 WorldToScreenPoint(Vector3 world)
        {
            Vector3 v = WorldToViewportPoint(world);
            return new Vector3(v.x * pixelWidth, v.y * pixelHeight, v.z);
        }

        public Vector3 ScreenToViewportPoint(Vector3 p) { return new Vector3(p.x / pixelWidth, p.y / pixelHeight, p.z); }

        /// <summary>
        /// Here p.z is a distance along the ray; Unity takes it as depth along the camera's forward
        /// axis.
        /// </summary>
        public Vector3 ScreenToWorldPoint(Vector3 p) { return ViewportPointToRay(ScreenToViewportPoint(p)).GetPoint(p.z); }
    }

    public static class Screen
    {
        public static int width { get; set; } = 1920;
        public static int height { get; set; } = 1080;
        public static bool fullScreen { get; set; }
        /// <summary>
        /// Fixed here; Unity reports the device's value.
        /// </summary>
        public static float dpi { get { return 96f; } }
        public static void SetResolution(int w, int h, bool full) { width = w; height = h; fullScreen = full; }
    }

}
