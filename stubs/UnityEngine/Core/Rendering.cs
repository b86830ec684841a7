// Stand-in for Unity's Camera (a plain perspective/orthographic model over Screen or its target texture), Renderer, LineRenderer, Mesh, Material, Shader and Light.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Camera : Behaviour
    {
        public float fieldOfView { get; set; } = 60;
        public float nearClipPlane { get; set; } = 0.3f;
        public float farClipPlane { get; set; } = 1000;
        public bool orthographic { get; set; }
        public float orthographicSize { get; set; } = 5;
        public float depth { get; set; }
        public int cullingMask { get; set; } = -1;
        public RenderTexture targetTexture { get; set; }
        public int pixelWidth { get { return targetTexture != null ? targetTexture.width : Screen.width; } }
        public int pixelHeight { get { return targetTexture != null ? targetTexture.height : Screen.height; } }
        public float aspect { get { return pixelHeight > 0 ? (float)pixelWidth / pixelHeight : 1; } }

        /// <summary>The first enabled camera tagged "MainCamera" on an active object.</summary>
        public static Camera main
        {
            get
            {
                foreach (Object o in UnityHost.FindAll(typeof(Camera), false))
                {
                    var c = (Camera)o;
                    if (c.enabled && c.CompareTag("MainCamera")) return c;
                }
                return null;
            }
        }

        Vector2 HalfSize(float z)
        {
            float h = orthographic ? orthographicSize : (float)Math.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad) * z;
            return new Vector2(h * aspect, h);
        }

        public Vector3 WorldToViewportPoint(Vector3 position)
        {
            Vector3 v = Quaternion.Inverse(transform.rotation) * (position - transform.position);
            Vector2 h = HalfSize(v.z);
            return new Vector3(h.x != 0 ? v.x / h.x * 0.5f + 0.5f : 0.5f, h.y != 0 ? v.y / h.y * 0.5f + 0.5f : 0.5f, v.z);
        }

        public Vector3 ViewportToWorldPoint(Vector3 position)
        {
            Vector2 h = HalfSize(position.z);
            return transform.position + transform.rotation * new Vector3((position.x - 0.5f) * 2 * h.x, (position.y - 0.5f) * 2 * h.y, position.z);
        }

        public Vector3 ScreenToViewportPoint(Vector3 p) { return new Vector3(p.x / pixelWidth, p.y / pixelHeight, p.z); }
        public Vector3 WorldToScreenPoint(Vector3 position) { Vector3 p = WorldToViewportPoint(position); return new Vector3(p.x * pixelWidth, p.y * pixelHeight, p.z); }
        public Vector3 ScreenToWorldPoint(Vector3 position) { return ViewportToWorldPoint(ScreenToViewportPoint(position)); }

        public Ray ViewportPointToRay(Vector3 p)
        {
            Vector3 origin = ViewportToWorldPoint(new Vector3(p.x, p.y, nearClipPlane));
            return new Ray(origin, orthographic ? transform.forward : origin - transform.position);
        }

        public Ray ScreenPointToRay(Vector3 p) { return ViewportPointToRay(ScreenToViewportPoint(p)); }
    }

    /// <summary>A mesh asset: loaded by type only, no geometry is read.</summary>
    public class Mesh : Object
    {
    }

    public class Shader : Object
    {
        /// <summary>
        /// This always returns a new Shader with the given name, even for a name that matches no
        /// shader; Unity returns null when it cannot find the shader.
        /// </summary>
        public static Shader Find(string name) { return new Shader { name = name }; }
    }

    public class Material : Object
    {
        Material() { }
        public Material(Shader shader) { this.shader = shader; }
        public Material(Material source) { shader = source.shader; color = source.color; mainTexture = source.mainTexture; }

        public Shader shader { get; set; }
        public Color color { get; set; } = Color.white;
        public Texture mainTexture { get; set; }
    }

    public class Renderer : Component
    {
        bool m_Enabled = true;
        List<Material> m_Materials = new List<Material>();

        public bool enabled { get { return m_Enabled; } set { m_Enabled = value; } }
        public int sortingOrder { get; set; }
        public Material sharedMaterial { get { return m_Materials.Count > 0 ? m_Materials[0] : null; } set { if (m_Materials.Count == 0) m_Materials.Add(value); else m_Materials[0] = value; } }
        public Material[] sharedMaterials { get { return m_Materials.ToArray(); } set { m_Materials = new List<Material>(value); } }

        /// <summary>This renderer's own material (a copy made on first use, as in Unity).</summary>
        public Material material
        {
            get
            {
                Material m = sharedMaterial;
                // A copy is recognised only by the " (Instance)" name suffix, so a shared material
                // whose name already ends that way is returned uncopied and stays shared with
                // other renderers; Unity tracks the copy per renderer.
                if (m == null || !m.name.EndsWith(" (Instance)")) sharedMaterial = m = m == null ? new Material(Shader.Find("Standard")) { name = "Default-Material (Instance)" } : new Material(m) { name = m.name + " (Instance)" };
                return m;
            }
            set { sharedMaterial = value; }
        }

    }

    public class MeshRenderer : Renderer
    {
    }

    public class LineRenderer : Renderer
    {
        List<Vector3> m_Positions = new List<Vector3>();

        public bool useWorldSpace { get; set; } = true;
        public float startWidth { get; set; } = 1;
        public float endWidth { get; set; } = 1;

        /// <summary>Growing keeps the old points and adds zeros; shrinking drops the tail.</summary>
        public int positionCount
        {
            get { return m_Positions.Count; }
            set
            {
                if (value < 0) throw new ArgumentOutOfRangeException("value");
                while (m_Positions.Count < value) m_Positions.Add(Vector3.zero);
                if (m_Positions.Count > value) m_Positions.RemoveRange(value, m_Positions.Count - value);
            }
        }

        public void SetPosition(int index, Vector3 position) { m_Positions[index] = position; }
        public Vector3 GetPosition(int index) { return m_Positions[index]; }

        public void SetWidth(float start, float end)
        {
            startWidth = start;
            endWidth = end;
        }
    }

    public enum LightShadows { None = 0, Hard = 1, Soft = 2 }
    public enum LightmapBakeType { Realtime = 4, Baked = 2, Mixed = 1 }

    public class Light : Behaviour
    {
        public Color color { get; set; } = Color.white;
        public float intensity { get; set; } = 1;
        public LightShadows shadows { get; set; }
        public LightmapBakeType lightmapBakeType { get; set; } = LightmapBakeType.Realtime;
    }
}
