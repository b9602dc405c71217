// Stand-in for the Unity engine (UnityEngine): a plain version that lets the game's code run.
using System;
using System.Collections.Generic;
using UnityEngine.Rendering;

namespace UnityEngine
{
    // A shader by name; nothing is compiled. Global keywords are kept in a set.
    public class Shader : Object
    {
        private static readonly Dictionary<string, Shader> shaders = new Dictionary<string, Shader>();
        private static readonly HashSet<string> globalKeywords = new HashSet<string>();

        private Shader(string name)
        {
            this.name = name;
        }

        /// <summary>
        /// Any non-empty name gives a shader here, made once per name and reused afterwards; Unity
        /// instead returns null for a name no shader in the build has, so a null check after Find
        /// never fires in this stub.
        /// </summary>
        public static Shader Find(string name)
        {
            if (string.IsNullOrEmpty(name)) return null;
            Shader shader;
            if (!shaders.TryGetValue(name, out shader))
            {
                shader = new Shader(name);
                shaders[name] = shader;
            }
            return shader;
        }

        public static void EnableKeyword(string keyword) { globalKeywords.Add(keyword); }
        public static void DisableKeyword(string keyword) { globalKeywords.Remove(keyword); }
    }

    // Keeps the values set on it by property name; "_Color" and "_MainTex" are color and mainTexture.
    public class Material : Object
    {
        private Dictionary<string, Color> colors = new Dictionary<string, Color>();
        private Dictionary<string, float> floats = new Dictionary<string, float>();
        private Dictionary<string, Vector4> vectors = new Dictionary<string, Vector4>();
        private Dictionary<string, Texture> textures = new Dictionary<string, Texture>();
        private Dictionary<string, Vector2> offsets = new Dictionary<string, Vector2>();
        private Dictionary<string, Vector2> scales = new Dictionary<string, Vector2>();

        public Material(Shader shader)
        {
            this.shader = shader;
            name = shader == null ? string.Empty : shader.name;
        }

        public Material(Material source)
        {
            shader = source.shader;
            name = source.name;
            renderQueue = source.renderQueue;
            CopyPropertiesFromMaterial(source);
        }

        internal override void OnCopied()
        {
            CopyPropertiesFromMaterial(this);
        }

        // Takes every property value of the other material (the shader stays).
        public void CopyPropertiesFromMaterial(Material mat)
        {
            colors = new Dictionary<string, Color>(mat.colors);
            floats = new Dictionary<string, float>(mat.floats);
            vectors = new Dictionary<string, Vector4>(mat.vectors);
            textures = new Dictionary<string, Texture>(mat.textures);
            offsets = new Dictionary<string, Vector2>(mat.offsets);
            scales = new Dictionary<string, Vector2>(mat.scales);
        }

        public Shader shader { get; set; }
        public int renderQueue { get; set; } = -1;

        public Color color
        {
            get { return GetColor("_Color"); }
            set { SetColor("_Color", value); }
        }

        public Texture mainTexture
        {
            get { return GetTexture("_MainTex"); }
            set { SetTexture("_MainTex", value); }
        }

        public void SetColor(string name, Color value) { colors[name] = value; }
        public Color GetColor(string name) { Color c; return colors.TryGetValue(name, out c) ? c : Color.white; }

        public void SetFloat(string name, float value) { floats[name] = value; }
        public float GetFloat(string name) { float f; return floats.TryGetValue(name, out f) ? f : 0f; }

        public void SetVector(string name, Vector4 value) { vectors[name] = value; }
        public Vector4 GetVector(string name) { Vector4 v; return vectors.TryGetValue(name, out v) ? v : Vector4.zero; }

        public void SetTexture(string name, Texture value) { textures[name] = value; }
        public Texture GetTexture(string name) { Texture t; return textures.TryGetValue(name, out t) ? t : null; }

        public void SetTextureOffset(string name, Vector2 value) { offsets[name] = value; }
        public Vector2 GetTextureOffset(string name) { Vector2 v; return offsets.TryGetValue(name, out v) ? v : Vector2.zero; }
        public void SetTextureScale(string name, Vector2 value) { scales[name] = value; }
        public Vector2 GetTextureScale(string name) { Vector2 v; return scales.TryGetValue(name, out v) ? v : Vector2.one; }
    }

    public class Mesh : Object
    {
        /// <summary>
        /// The stored arrays are handed out as they are, so writing into a returned array changes
        /// the mesh; Unity's vertices, triangles, uv and normals getters return copies instead.
        /// </summary>
        public Vector3[] vertices { get; set; } = new Vector3[0];
        public int[] triangles { get; set; } = new int[0];
        public Vector2[] uv { get; set; } = new Vector2[0];
        public Vector3[] normals { get; set; } = new Vector3[0];

        /// <summary>
        /// Stays as last assigned; Unity recalculates a mesh's bounds when its vertices are
        /// assigned, which this stub never does.
        /// </summary>
        public Bounds bounds { get; set; }
    }

    public class MeshFilter : Component
    {
        /// <summary>
        /// A plain property here, so the same Mesh object comes back on each read; Unity's mesh
        /// getter gives the filter its own copy of the shared mesh on first read.
        /// </summary>
        public Mesh mesh { get; set; }
    }

    // Draws nothing. Reading material(s) gives this renderer its own copies, as the engine does.
    public class Renderer : Component
    {
        private Material[] shared = new Material[0];
        private bool instanced;

        public bool enabled { get; set; } = true;
        public ShadowCastingMode shadowCastingMode { get; set; } = ShadowCastingMode.On;
        public bool receiveShadows { get; set; } = true;

        public Material sharedMaterial
        {
            get { return shared.Length > 0 ? shared[0] : null; }
            set
            {
                if (shared.Length == 0) shared = new Material[1];
                shared[0] = value;
            }
        }

        public Material[] sharedMaterials
        {
            get { return (Material[])shared.Clone(); }
            set { shared = value == null ? new Material[0] : (Material[])value.Clone(); instanced = false; }
        }

        public Material material
        {
            get
            {
                Instance();
                return sharedMaterial;
            }
            set { sharedMaterial = value; }
        }

        public Material[] materials
        {
            get
            {
                Instance();
                return sharedMaterials;
            }
            set { sharedMaterials = value; }
        }

        // A copy made by Instantiate gets its own material list (holding the same materials), and
        // makes its own instances when it is asked for them.
        internal override void OnCopied()
        {
            shared = (Material[])shared.Clone();
            instanced = false;
        }

        private void Instance()
        {
            if (instanced) return;
            for (int i = 0; i < shared.Length; i++)
            {
                if (shared[i] == null) continue;
                Material copy = new Material(shared[i]);
                copy.name = shared[i].name + " (Instance)";
                shared[i] = copy;
            }
            instanced = true;
        }

        // The bounds around the object's position (nothing has a drawn size).
        public Bounds bounds
        {
            // Unity's Renderer.bounds encloses the drawn geometry in world space; this box has
            // zero size and sits at the transform's position, or at the origin without a
            // transform.
            get { return new Bounds(transform == null ? Vector3.zero : transform.position, Vector3.zero); }
        }
    }

    public class MeshRenderer : Renderer
    {
    }

    public class SkinnedMeshRenderer : Renderer
    {
    }

    public class RenderTexture : Texture
    {
        public static RenderTexture active { get; set; }

        public int depth { get; set; }

        public RenderTexture(int width, int height, int depth)
        {
            mWidth = width;
            mHeight = height;
            this.depth = depth;
        }
    }

    public class Light : Behaviour
    {
        public int cullingMask { get; set; } = -1;
    }

    // Nothing is emitted. A play lasts `duration` seconds of game time: a system with playOnAwake
    // starts when its object is found to have become active, and an inactive one is stopped.
    public class ParticleSystem : Component
    {
        private bool playing;
        private float startTime;
        private bool seenActive;

        public bool playOnAwake { get; set; } = true;
        public float duration { get; set; } = 5f;

        public bool IsAlive()
        {
            Poll();
            return playing && Time.time - startTime < duration;
        }

        public void Stop()
        {
            Poll();
            playing = false;
        }

        // Nothing is drawn, so emitted particles are not kept.
        public void Emit(int count) { }

        private void Poll()
        {
            bool active = gameObject != null && gameObject.activeInHierarchy;
            if (active && !seenActive && playOnAwake)
            {
                playing = true;
                startTime = Time.time;
            }
            if (!active) playing = false;
            seenActive = active;
        }
    }

    public static class QualitySettings
    {
        /// <summary>
        /// Unity only lets this be read, from the project's player settings; this stub lets it be
        /// assigned.
        /// </summary>
        public static ColorSpace activeColorSpace { get; set; } = ColorSpace.Gamma;
    }

    public static class RenderSettings
    {
        public static Material skybox { get; set; }
        public static AmbientMode ambientMode { get; set; } = AmbientMode.Skybox;
        public static Color ambientLight { get; set; } = new Color(0.2f, 0.2f, 0.2f, 1f);
        public static Color ambientSkyColor { get; set; } = new Color(0.212f, 0.227f, 0.259f, 1f);
        public static Color ambientEquatorColor { get; set; } = new Color(0.114f, 0.125f, 0.133f, 1f);
        public static Color ambientGroundColor { get; set; } = new Color(0.047f, 0.043f, 0.035f, 1f);
        public static float ambientIntensity { get; set; } = 1f;
    }
}
