// Stand-in for the Unity engine (not a rebuild): renderers, materials, meshes, sprites, cameras, particles and
// 3D text as plain data; nothing is drawn.
using System;

namespace UnityEngine
{
    public class Shader : Object
    {
        /// <summary>
        /// Any name gives a new shader in this stub, whereas Unity returns null for a shader it
        /// cannot find.
        /// </summary>
        public static Shader Find(string name) { return new Shader { name = name }; }
    }

    public class Material : Object
    {
        public Shader shader;
        public Color color = Color.white;
        public Vector2 mainTextureOffset;
        public Material(Shader shader) { this.shader = shader; name = shader != null ? shader.name : ""; }
        public Material(Material source) { name = source.name; CopyPropertiesFromMaterial(source); }
        public void CopyPropertiesFromMaterial(Material m) { shader = m.shader; color = m.color; mainTextureOffset = m.mainTextureOffset; }
    }

    public class Mesh : Object { }
    public class Sprite : Object { }

    public class MeshFilter : Component
    {
        public Mesh mesh;
    }

    // Like Unity, reading material(s) first gives the renderer its own copies named "<name> (Instance)".
    public class Renderer : Component
    {
        public bool enabled = true;
        [SerializeField] Material[] shared = new Material[0];
        [NonSerialized] bool own; // a copy made by Instantiate makes its own instances again
        public Material[] sharedMaterials { get { return (Material[])shared.Clone(); } set { shared = (Material[])value.Clone(); own = false; } }
        public Material[] materials
        {
            get
            {
                if (!own)
                {
                    for (int i = 0; i < shared.Length; i++)
                        if (shared[i] != null) shared[i] = new Material(shared[i]) { name = shared[i].name + " (Instance)" };
                    own = true;
                }
                return (Material[])shared.Clone();
            }
            set { shared = (Material[])value.Clone(); own = true; }
        }
        public Material material { get { var m = materials; return m.Length > 0 ? m[0] : null; } set { materials = new[] { value }; } }
    }

    public class MeshRenderer : Renderer { }

    public class TextMesh : Component
    {
        public string text = "";
        public Color color = Color.white;
    }

    public class Camera : Behaviour
    {
        public float fieldOfView = 60f;

        // The first enabled camera on an active object tagged "MainCamera".
        public static Camera main
        {
            get
            {
                foreach (var c in FindObjectsOfType<Camera>())
                    if (c.enabled && c.gameObject.activeInHierarchy && c.CompareTag("MainCamera")) return c;
                return null;
            }
        }

        public Ray ScreenPointToRay(Vector3 p)
        {
            float h = Mathf.Sin(fieldOfView * 0.5f * Mathf.Deg2Rad) / Mathf.Cos(fieldOfView * 0.5f * Mathf.Deg2Rad);
            float aspect = (float)Screen.width / Screen.height;
            var dir = new Vector3((2 * p.x / Screen.width - 1) * h * aspect, (2 * p.y / Screen.height - 1) * h, 1);
            // The ray starts at the camera's position here; Unity's ray starts on the camera's
            // near clipping plane.
            return new Ray(transform.position, transform.rotation * dir.normalized);
        }
    }

    public class ParticleSystem : Component
    {
        bool playing, emitting;
        public bool isPlaying { get { return playing; } }
        public bool isEmitting { get { return emitting; } }
        public void Play() { playing = emitting = true; }
        public void Stop() { playing = emitting = false; }
    }
}
