// Stand-in for Unity's built-in components and assets (UnityEngine): renderers, sprites, materials,
// meshes, render textures and Graphics hold data only (nothing is drawn); Camera maps screen and world
// through a plain orthographic view; Animator and AudioSource record what the game asks of them.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Renderer : Component
    {
        public bool enabled = true;
        public Material sharedMaterial;
        [System.NonSerialized] Material own;
        /// <summary>The renderer's own copy of its shared material, made on first use, as in Unity.</summary>
        public Material material
        {
            get => own ??= sharedMaterial == null ? new Material((Shader)null) : new Material(sharedMaterial);
            set { sharedMaterial = value; own = value; }
        }
        public Bounds bounds => new Bounds(transform.position, transform.lossyScale);
    }

    public class SpriteRenderer : Renderer
    {
        public Sprite sprite;
        public Color color = Color.white;
        public bool flipX;
    }

    public class MeshRenderer : Renderer { }

    public class Sprite : Object { }

    public class Shader : Object
    {
        public static Shader Find(string name) => new Shader { name = name };
    }

    public class Material : Object
    {
        public Shader shader;
        public Color color = Color.white;
        public Vector2 mainTextureOffset;
        readonly Dictionary<string, float> floats = new Dictionary<string, float>();
        public Material(Shader shader) { this.shader = shader; }
        public Material(Material source) { shader = source.shader; color = source.color; }
        public void SetFloat(string property, float value) => floats[property] = value;
        public float GetFloat(string property) => floats.TryGetValue(property, out float v) ? v : 0;
    }

    public class Mesh : Object
    {
        public Vector3[] vertices = new Vector3[0];
        public int[] triangles = new int[0];
        public Bounds bounds;
        public void Clear() { vertices = new Vector3[0]; triangles = new int[0]; }
        public void RecalculateNormals() { }
        public void RecalculateBounds() { }
    }

    public class MeshFilter : Component
    {
        public Mesh mesh = new Mesh();
    }

    public class Texture : Object { }

    public class RenderTexture : Texture { }

    public static class Graphics
    {
        /// <summary>Stand-in only: the last blit, source and destination.</summary>
        public static (Texture source, Texture dest, Material mat) lastBlit;
        public static void Blit(Texture source, RenderTexture dest) => lastBlit = (source, dest, null);
        public static void Blit(Texture source, RenderTexture dest, Material mat) => lastBlit = (source, dest, mat);
    }

    public class Camera : Behaviour
    {
        public float orthographicSize = 5;
        public bool orthographic = true;
        public float aspect => (float)Screen.width / Screen.height;
        public static Camera main =>
            World.objects.Where(g => g.Live && g.tag == "MainCamera").Select(g => g.GetComponent<Camera>()).FirstOrDefault(c => c != null && c.enabled);

        public Vector3 ScreenToWorldPoint(Vector3 p)
        {
            float unit = 2 * orthographicSize / Screen.height;
            Vector3 c = transform.position;
            return new Vector3(c.x + (p.x - Screen.width / 2f) * unit, c.y + (p.y - Screen.height / 2f) * unit, c.z + p.z);
        }
        public Vector3 WorldToScreenPoint(Vector3 p)
        {
            float unit = 2 * orthographicSize / Screen.height;
            Vector3 c = transform.position;
            return new Vector3((p.x - c.x) / unit + Screen.width / 2f, (p.y - c.y) / unit + Screen.height / 2f, p.z - c.z);
        }
    }

    /// <summary>Records what the game asks of it; clips and animation events are assets the host drives.</summary>
    public class Animator : Behaviour
    {
        public float speed = 1;
        public readonly Dictionary<string, object> parameters = new Dictionary<string, object>();
        public readonly List<string> played = new List<string>();
        public void Play(string stateName) => played.Add(stateName);
        public void StopPlayback() => played.Add("StopPlayback");
        public void SetBool(string name, bool value) => parameters[name] = value;
        public void SetFloat(string name, float value) => parameters[name] = value;
        public void SetTrigger(string name) { parameters[name] = true; played.Add(name); }
        public float GetFloat(string name) => parameters.TryGetValue(name, out object v) && v is float f ? f : 0;
    }

    public class AudioClip : Object
    {
        /// <summary>Seconds; the host sets it for a clip it makes.</summary>
        public float length;
    }

    /// <summary>Records the clip, volume and what was played.</summary>
    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public float volume = 1;
        public bool isPlaying { get; private set; }
        public readonly List<AudioClip> oneShots = new List<AudioClip>();
        public void Play() => isPlaying = clip != null;
        public void Stop() => isPlaying = false;
        public void PlayOneShot(AudioClip clip) => oneShots.Add(clip);
        public void PlayOneShot(AudioClip clip, float volumeScale) => oneShots.Add(clip);
    }
}

namespace UnityEngine
{
    public enum FullScreenMovieControlMode { Full, Minimal, CancelOnInput, Hidden }

    /// <summary>Plays a movie full-screen on a device; here it writes a line and records the file.</summary>
    public static class Handheld
    {
        public static readonly System.Collections.Generic.List<string> moviesPlayed = new System.Collections.Generic.List<string>();
        public static bool PlayFullScreenMovie(string path, Color bgColor, FullScreenMovieControlMode controlMode)
        {
            moviesPlayed.Add(path);
            Debug.Log("[Movie] " + path);
            return true;
        }
    }
}
