// Stand-in for the Unity engine's rendering side: Camera (real perspective projection), renderers,
// meshes (bounds, normals and CombineMeshes really computed), materials, textures, lights, quality
// settings, particle systems (kept state and counts, no simulation) and Gizmos (no-ops). Nothing is
// drawn. Own code, written from the game's calls.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public sealed class Camera : Behaviour
    {
        public float fieldOfView { get; set; } = 60f;
        public float nearClipPlane { get; set; } = 0.3f;
        public float depth { get; set; }

        /// <summary>The first enabled camera on an active object tagged "MainCamera".</summary>
        public static Camera main
        {
            get
            {
                foreach (Object o in Engine.SceneObjects(typeof(Camera), false))
                    if (o is Camera c && c.enabled && c.gameObject.CompareTag("MainCamera")) return c;
                return null;
            }
        }

        /// <summary>
        /// These are always the full screen size, as this camera has no viewport rect. Unity's
        /// pixelWidth and pixelHeight follow the camera's rect.
        /// </summary>
        public int pixelWidth { get { return Screen.width; } }
        public int pixelHeight { get { return Screen.height; } }
        public float aspect { get { return pixelHeight > 0 ? (float)pixelWidth / pixelHeight : 1f; } }

        float TanHalf { get { return Mathf.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad); } }

        /// <summary>The ray from the near plane through a pixel (x, y from the bottom left).</summary>
        public Ray ScreenPointToRay(Vector3 position)
        {
            float nx = 2f * position.x / pixelWidth - 1f, ny = 2f * position.y / pixelHeight - 1f;
            Vector3 local = new Vector3(nx * TanHalf * aspect, ny * TanHalf, 1f);
            Transform t = transform;
            Vector3 dir = t.rotation * local;
            return new Ray(t.position + dir * nearClipPlane, dir);
        }

        /// <summary>Pixel coordinates from the bottom left; z is the distance along the view axis.</summary>
        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            Transform t = transform;
            Vector3 local = Quaternion.Inverse(t.rotation) * (position - t.position);
            float z = Mathf.Abs(local.z) < 1e-6f ? 1e-6f : local.z;
            float nx = local.x / (z * TanHalf * aspect), ny = local.y / (z * TanHalf);
            return new Vector3((nx + 1f) * 0.5f * pixelWidth, (ny + 1f) * 0.5f * pixelHeight, local.z);
        }
    }

    public class Renderer : Component
    {
        public bool enabled { get; set; } = true;
        Material[] _materials = new Material[0];
        int _instancedBy;   // instance id of the renderer whose materials were copied (0: shared)

        public Material sharedMaterial
        {
            get { return _materials.Length > 0 ? _materials[0] : null; }
            set { if (_materials.Length == 0) _materials = new Material[1]; _materials[0] = value; _instancedBy = 0; }
        }

        public Material[] sharedMaterials
        {
            get { return (Material[])_materials.Clone(); }
            set { _materials = value == null ? new Material[0] : (Material[])value.Clone(); _instancedBy = 0; }
        }

        /// <summary>As the engine: the first access gives this renderer its own copies of its materials.</summary>
        public Material material
        {
            get { Instance(); return sharedMaterial; }
            set { sharedMaterial = value; _instancedBy = GetInstanceID(); }
        }

        void Instance()
        {
            if (_instancedBy == GetInstanceID()) return;
            for (int i = 0; i < _materials.Length; i++)
                if (_materials[i] != null) _materials[i] = new Material(_materials[i]) { name = _materials[i].name + " (Instance)" };
            _instancedBy = GetInstanceID();
        }
    }

    public sealed class MeshRenderer : Renderer { }

    public sealed class MeshFilter : Component
    {
        Mesh _mesh;
        int _instancedBy;

        public Mesh sharedMesh { get { return _mesh; } set { _mesh = value; _instancedBy = 0; } }

        /// <summary>As the engine: the first access copies the shared mesh (or makes an empty one) for this filter.</summary>
        public Mesh mesh
        {
            get
            {
                if (_instancedBy != GetInstanceID() || _mesh == null)
                {
                    _mesh = _mesh == null ? new Mesh() : _mesh.Copy(_mesh.name + " Instance");
                    _instancedBy = GetInstanceID();
                }
                return _mesh;
            }
            set { _mesh = value; _instancedBy = GetInstanceID(); }
        }
    }

    public struct CombineInstance
    {
        public Mesh mesh { get; set; }
        public int subMeshIndex { get; set; }
        public Matrix4x4 transform { get; set; }
    }

    public sealed class Mesh : Object
    {
        Vector3[] _vertices = new Vector3[0], _normals = new Vector3[0];
        Vector2[] _uv = new Vector2[0];
        Color[] _colors = new Color[0];
        List<int[]> _subMeshes = new List<int[]> { new int[0] };
        Bounds _bounds;
        internal bool dynamic;

        public Mesh() { name = ""; }

        internal Mesh Copy(string newName)
        {
            var m = new Mesh { name = newName, _vertices = _vertices, _normals = _normals, _uv = _uv, _colors = _colors, _bounds = _bounds, dynamic = dynamic };
            m._subMeshes = new List<int[]>(_subMeshes);
            return m;
        }

        // Arrays are copied in and out, as the engine does.
        public Vector3[] vertices { get { return (Vector3[])_vertices.Clone(); } set { _vertices = Copy(value); } }
        public Vector2[] uv { get { return (Vector2[])_uv.Clone(); } set { _uv = Copy(value); } }
        public int vertexCount { get { return _vertices.Length; } }
        public Bounds bounds { get { return _bounds; } set { _bounds = value; } }

        static T[] Copy<T>(T[] a) { return a == null ? new T[0] : (T[])a.Clone(); }

        /// <summary>All submeshes' triangles; setting them leaves one submesh and recalculates the bounds.</summary>
        public int[] triangles
        {
            get { var all = new List<int>(); foreach (int[] s in _subMeshes) all.AddRange(s); return all.ToArray(); }
            set { _subMeshes = new List<int[]> { Check(value) }; RecalculateBounds(); }
        }

        public int subMeshCount
        {
            get { return _subMeshes.Count; }
            set
            {
                if (value < 0) throw new ArgumentException("subMeshCount must be >= 0");
                while (_subMeshes.Count > value) _subMeshes.RemoveAt(_subMeshes.Count - 1);
                while (_subMeshes.Count < value) _subMeshes.Add(new int[0]);
            }
        }

        public int[] GetTriangles(int submesh) { return (int[])_subMeshes[submesh].Clone(); }

        int[] Check(int[] t)
        {
            t = Copy(t);
            if (t.Length % 3 != 0) throw new ArgumentException("Mesh.triangles: the number of indices must be a multiple of 3.");
            foreach (int i in t)
                if (i < 0 || i >= _vertices.Length) throw new ArgumentException("Mesh.triangles: some indices reference out of bounds vertices.");
            return t;
        }

        public void Clear()
        {
            _vertices = new Vector3[0]; _normals = new Vector3[0]; _uv = new Vector2[0]; _colors = new Color[0];
            _subMeshes = new List<int[]> { new int[0] };
            _bounds = new Bounds();
        }

        public void MarkDynamic() { dynamic = true; }

        public void RecalculateBounds()
        {
            if (_vertices.Length == 0) { _bounds = new Bounds(); return; }
            Vector3 min = _vertices[0], max = _vertices[0];
            foreach (Vector3 v in _vertices) { min = Vector3.Min(min, v); max = Vector3.Max(max, v); }
            _bounds = new Bounds((min + max) * 0.5f, max - min);
        }

        /// <summary>Each vertex gets the area-weighted mean of its triangles' normals (clockwise fronts).</summary>
        public void RecalculateNormals()
        {
            var n = new Vector3[_vertices.Length];
            foreach (int[] s in _subMeshes)
                for (int i = 0; i + 2 < s.Length; i += 3)
                {
                    Vector3 f = Vector3.Cross(_vertices[s[i + 1]] - _vertices[s[i]], _vertices[s[i + 2]] - _vertices[s[i]]);
                    n[s[i]] += f; n[s[i + 1]] += f; n[s[i + 2]] += f;
                }
            for (int i = 0; i < n.Length; i++) n[i] = n[i].normalized;
            _normals = n;
        }

        public void CombineMeshes(CombineInstance[] combine) { CombineMeshes(combine, true, true); }

        /// <summary>Replaces this mesh with the instances' vertices (through their matrices if
        /// useMatrices) and the triangles of their subMeshIndex, in one submesh or one per instance.</summary>
        public void CombineMeshes(CombineInstance[] combine, bool mergeSubMeshes, bool useMatrices)
        {
            var verts = new List<Vector3>(); var norms = new List<Vector3>(); var uvs = new List<Vector2>(); var cols = new List<Color>();
            var subs = new List<int[]>();
            var merged = new List<int>();
            bool anyNormals = false, anyUv = false, anyColors = false;
            foreach (CombineInstance ci in combine)
                if (ci.mesh != null) { anyNormals |= ci.mesh._normals.Length > 0; anyUv |= ci.mesh._uv.Length > 0; anyColors |= ci.mesh._colors.Length > 0; }
            foreach (CombineInstance ci in combine)
            {
                Mesh m = ci.mesh;
                if (m == null) continue;
                int b = verts.Count, nv = m._vertices.Length;
                for (int i = 0; i < nv; i++)
                {
                    verts.Add(useMatrices ? ci.transform.MultiplyPoint3x4(m._vertices[i]) : m._vertices[i]);
                    if (anyNormals) norms.Add(i < m._normals.Length ? (useMatrices ? ci.transform.MultiplyVector(m._normals[i]).normalized : m._normals[i]) : Vector3.zero);
                    if (anyUv) uvs.Add(i < m._uv.Length ? m._uv[i] : Vector2.zero);
                    if (anyColors) cols.Add(i < m._colors.Length ? m._colors[i] : Color.white);
                }
                int[] src = ci.subMeshIndex < m._subMeshes.Count ? m._subMeshes[ci.subMeshIndex] : new int[0];
                var tris = new int[src.Length];
                for (int i = 0; i < src.Length; i++) tris[i] = src[i] + b;
                if (mergeSubMeshes) merged.AddRange(tris); else subs.Add(tris);
            }
            _vertices = verts.ToArray(); _normals = norms.ToArray(); _uv = uvs.ToArray(); _colors = cols.ToArray();
            _subMeshes = mergeSubMeshes ? new List<int[]> { merged.ToArray() } : subs;
            if (_subMeshes.Count == 0) _subMeshes.Add(new int[0]);
            RecalculateBounds();
        }
    }

    public class Texture : Object
    {
        /// <summary>
        /// The body is empty, so the limits are not stored or applied anywhere. Unity sets the
        /// anisotropic filtering range for all textures.
        /// </summary>
        public static void SetGlobalAnisotropicFilteringLimits(int forcedMin, int globalMax) { }
    }

    public class Texture2D : Texture
    {
        /// <summary>
        /// The width and height are ignored and no pixels are kept, whereas Unity creates a texture
        /// of that size.
        /// </summary>
        public Texture2D(int width, int height) { }
    }

    public class Material : Object
    {
        // Properties by name (textures, colours, floats, offsets); a list so that Instantiate copies it.
        List<KeyValuePair<string, object>> _props = new List<KeyValuePair<string, object>>();

        public Material() { }

        public Material(Material source)
        {
            name = source.name;
            _props = new List<KeyValuePair<string, object>>(source._props);
        }

        object Get(string p) { foreach (var kv in _props) if (kv.Key == p) return kv.Value; return null; }

        void Set(string p, object v)
        {
            int i = _props.FindIndex(kv => kv.Key == p);
            if (i >= 0) _props[i] = new KeyValuePair<string, object>(p, v); else _props.Add(new KeyValuePair<string, object>(p, v));
        }

        public Texture GetTexture(string propertyName) { return Get(propertyName) as Texture; }
        public void SetTexture(string propertyName, Texture texture) { Set(propertyName, texture); }

        public Texture mainTexture { get { return GetTexture("_MainTex"); } set { SetTexture("_MainTex", value); } }
        public Vector2 mainTextureOffset { get { object v = Get("_MainTex offset"); return v is Vector2 o ? o : Vector2.zero; } set { Set("_MainTex offset", value); } }
        public Vector2 mainTextureScale { get { object v = Get("_MainTex scale"); return v is Vector2 s ? s : Vector2.one; } set { Set("_MainTex scale", value); } }
    }

    public sealed class RenderSettings
    {
        public static Material skybox { get; set; }
        static void ResetStatics() { skybox = null; }
    }

    public sealed class Light : Behaviour
    {
        public float intensity { get; set; } = 1f;
    }

    public sealed class LensFlare : Behaviour
    {
        public float brightness { get; set; } = 1f;
        public float fadeSpeed { get; set; } = 3f;
    }

    public sealed class GL
    {
        public static bool wireframe { get; set; }
        static void ResetStatics() { wireframe = false; }
    }

    public sealed class QualitySettings
    {
        static readonly string[] Defaults = { "Fastest", "Fast", "Simple", "Good", "Beautiful", "Fantastic" };
        static int _level;

        /// <summary>The quality levels' names; the host may set its own list.</summary>
        public static string[] names { get; set; } = (string[])Defaults.Clone();

        public static int GetQualityLevel() { return _level; }
        public static void SetQualityLevel(int index) { SetQualityLevel(index, true); }
        public static void SetQualityLevel(int index, bool applyExpensiveChanges) { _level = Mathf.Clamp(index, 0, Math.Max(0, names.Length - 1)); }

        static void ResetStatics() { _level = 0; names = (string[])Defaults.Clone(); }
    }

    /// <summary>Keeps what it is told and counts the particles emitted; nothing moves or dies.</summary>
    public sealed class ParticleSystem : Component
    {
        public float emissionRate { get; set; } = 10f;
        public bool enableEmission { get; set; } = true;
        public bool playOnAwake { get; set; } = true;
        public Color startColor { get; set; } = Color.white;
        public float startLifetime { get; set; } = 5f;
        public float startSize { get; set; } = 1f;
        public float startSpeed { get; set; } = 5f;
        bool _playing;
        int _count;

        public bool isPlaying { get { return _playing; } }
        public int particleCount { get { return _count; } }

        void Awake() { if (playOnAwake) Play(false); }

        ParticleSystem[] Systems(bool withChildren)
        {
            return withChildren ? gameObject.GetComponentsInChildren<ParticleSystem>(true) : new[] { this };
        }

        public void Play() { Play(true); }
        public void Play(bool withChildren) { foreach (ParticleSystem p in Systems(withChildren)) { p._playing = true; } }
        public void Stop() { Stop(true); }
        public void Stop(bool withChildren) { foreach (ParticleSystem p in Systems(withChildren)) { p._playing = false; } }
        public void Clear() { Clear(true); }
        public void Clear(bool withChildren) { foreach (ParticleSystem p in Systems(withChildren)) p._count = 0; }
        /// <summary>
        /// The count grows without limit. Unity stops adding particles once the system's
        /// maxParticles, 1000 by default, is reached.
        /// </summary>
        public void Emit(int count) { if (count > 0) _count += count; }
        public void Emit(Vector3 position, Vector3 velocity, float size, float lifetime, Color32 color) { _count++; }
    }

    /// <summary>The legacy emitter: Emit adds particles at the object's position that the game can read and write back.</summary>
    public sealed class ParticleEmitter : Component
    {
        public bool emit { get; set; } = true;
        public float minSize { get; set; } = 0.1f;
        public float maxSize { get; set; } = 0.1f;
        public float minEnergy { get; set; } = 3f;
        public float maxEnergy { get; set; } = 3f;
        Particle[] _particles = new Particle[0];

        public Particle[] particles { get { return (Particle[])_particles.Clone(); } set { _particles = value == null ? new Particle[0] : (Particle[])value.Clone(); } }

        public void Emit(int count)
        {
            if (count <= 0) return;
            var list = new List<Particle>(_particles);
            for (int i = 0; i < count; i++)
            {
                float e = Random.Range(minEnergy, maxEnergy);
                list.Add(new Particle { position = transform.position, color = Color.white, size = Random.Range(minSize, maxSize), energy = e, startEnergy = e });
            }
            _particles = list.ToArray();
        }
    }

    public struct Particle
    {
        public Vector3 position { get; set; }
        public Color color { get; set; }
        public float energy { get; set; }
        public float startEnergy { get; set; }
        public float size { get; set; }
    }

    /// <summary>Editor drawing: nothing is drawn; the colour is kept.</summary>
    public sealed class Gizmos
    {
        public static Color color { get; set; } = Color.white;
        public static void DrawLine(Vector3 from, Vector3 to) { }
        public static void DrawSphere(Vector3 center, float radius) { }
        static void ResetStatics() { color = Color.white; }
    }
}
