// Stand-in for the Unity engine (UnityEngine): plain audio (a printed line a clip), renderers, materials,
// meshes, line renderers, legacy and Shuriken particles, lights, legacy animation, text meshes, textures and
// gizmos, as state that the scripts set and read back; no rendering, no sound.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    // ---- audio ----
    public sealed class AudioClip : Object
    {
        /// <summary>Seconds; 1 by default.</summary>
        public float length { get; set; } = 1;
        public AudioClip() { }
    }

    /// <summary>A component (the host puts one on the camera); its static volume mutes everything at 0.</summary>
    public sealed class AudioListener : Behaviour
    {
        public static float volume { get; set; } = 1;
    }

    public class AudioSource : Behaviour
    {
        bool playing;
        float endsAt;
        public AudioClip clip { get; set; }
        public bool loop { get; set; }
        public bool isPlaying => playing && !IsNull(clip) && (loop || Engine.realTime < endsAt);
        public void Play()
        {
            if (IsNull(clip)) return;
            if (!enabledField || go == null || go.asset || !go.activeInHierarchy)
            {
                Engine.Line("warning: Can not play a disabled audio source");
                return;
            }
            playing = true;
            endsAt = Engine.realTime + clip.length;
            if (AudioListener.volume > 0) Engine.Line("audio: " + clip.name + " (" + name + ")");
        }
        public void Stop() => playing = false;
        internal override void AfterClone() => playing = false;
        /// <summary>Plays the clip on an object of its own at that point, removed when the clip ends.</summary>
        public static void PlayClipAtPoint(AudioClip clip, Vector3 position)
        {
            var g = new GameObject("One shot audio");
            g.transform.position = position;
            var s = g.AddComponent<AudioSource>();
            s.clip = clip;
            s.Play();
            Destroy(g, IsNull(clip) ? 0 : clip.length);
        }
    }

    // ---- rendering ----
    public sealed class Shader : Object
    {
        /// <summary>
        /// This always returns a new shader, even for a name that no shader has. Unity returns null
        /// in that case.
        /// </summary>
        public static Shader Find(string name) => new Shader { nameField = name ?? "" };
    }

    public class Material : Object
    {
        readonly Dictionary<string, Vector2> offsets = new Dictionary<string, Vector2>();
        internal Shader shader { get; set; }
        public Color color { get; set; } = Color.white;
        public Texture mainTexture { get; set; }
        public Material(Shader shader) { this.shader = shader; nameField = IsNull(shader) ? "" : shader.name; }
        internal Material(Material source)
        {
            nameField = source.nameField; shader = source.shader; color = source.color; mainTexture = source.mainTexture;
            foreach (var kv in source.offsets) offsets[kv.Key] = kv.Value;
        }
        /// <summary>
        /// The answer depends on the property name alone and ignores the shader. In Unity the
        /// result depends on the material's shader.
        /// </summary>
        public bool HasProperty(string propertyName) => propertyName == "_Color" || propertyName == "_MainTex";
        public void SetTextureOffset(string propertyName, Vector2 offset) => offsets[propertyName] = offset;
    }

    public class Renderer : Component
    {
        bool enabledField = true, own;
        Material mat;
        public bool enabled { get => enabledField; set => enabledField = value; }
        /// <summary>This renderer's own material, made on first use (a copy of the shared one, as Unity does).</summary>
        public Material material
        {
            get
            {
                if (!own) { mat = IsNull(mat) ? new Material((Shader)null) : new Material(mat); own = true; }
                return mat;
            }
            set { mat = value; own = true; }
        }
        internal override void AfterClone() => own = false;
    }

    public class MeshRenderer : Renderer { }

    public class LineRenderer : Renderer
    {
        Vector3[] positions = new Vector3[2];
        float startWidth = 1, endWidth = 1;
        Color startColor = Color.white, endColor = Color.white;
        public void SetVertexCount(int count) => Array.Resize(ref positions, Math.Max(0, count));
        public void SetPosition(int index, Vector3 position) { if (index >= 0 && index < positions.Length) positions[index] = position; }
        public void SetWidth(float start, float end) { startWidth = start; endWidth = end; }
        public void SetColors(Color start, Color end) { startColor = start; endColor = end; }
    }

    public sealed class Mesh : Object
    {
        Vector3[] verts = new Vector3[0];
        public Mesh() { }
        /// <summary>A copy, as in Unity: change it and assign it back.</summary>
        public Vector3[] vertices { get => (Vector3[])verts.Clone(); set => verts = value == null ? new Vector3[0] : (Vector3[])value.Clone(); }
        /// <summary>
        /// This does nothing here. Unity recomputes the mesh normals from its triangles and
        /// vertices.
        /// </summary>
        public void RecalculateNormals() { }
        internal Mesh Copy() => new Mesh { nameField = nameField, verts = (Vector3[])verts.Clone() };
    }

    public class MeshFilter : Component
    {
        Mesh m;
        bool own;
        public Mesh mesh
        {
            get { if (!own) { m = IsNull(m) ? new Mesh() : m.Copy(); own = true; } return m; }
            set { m = value; own = true; }
        }
        internal override void AfterClone() => own = false;
    }

    public class TextMesh : Component
    {
        public string text { get; set; } = "";
        public Color color { get; set; } = Color.white;
        public float characterSize { get; set; } = 1;
    }

    public enum TextureWrapMode { Repeat, Clamp }

    public class Texture : Object
    {
        public int width { get; set; }
        public int height { get; set; }
        public TextureWrapMode wrapMode { get; set; }
    }

    public sealed class Texture2D : Texture
    {
        Color[] pixels;
        public Texture2D(int width, int height)
        {
            this.width = width; this.height = height;
            pixels = new Color[Math.Max(0, width) * Math.Max(0, height)];
        }
        public void SetPixel(int x, int y, Color color)
        {
            if (x >= 0 && y >= 0 && x < width && y < height) pixels[y * width + x] = color;
        }
        /// <summary>
        /// This does nothing here. In Unity it uploads the pixels set so far to the graphics card.
        /// </summary>
        public void Apply() { }
    }

    // ---- particles ----
    public struct Particle
    {
        public Vector3 position;
        public Color color;
        public float energy;
    }

    public class ParticleEmitter : Component
    {
        Particle[] list = new Particle[0];
        public bool emit { get; set; } = true;
        public bool enabled { get; set; } = true;
        /// <summary>A copy, as in Unity: change it and assign it back.</summary>
        public Particle[] particles { get => (Particle[])list.Clone(); set => list = value == null ? new Particle[0] : (Particle[])value.Clone(); }
        public void Emit(int count)
        {
            if (count <= 0) return;
            int n = list.Length;
            Array.Resize(ref list, n + count);
            // Added particles stay at the object's position with energy 1 and are never moved,
            // aged or removed, unlike in Unity's legacy emitter.
            for (int i = n; i < list.Length; i++) list[i] = new Particle { position = transform.position, color = Color.white, energy = 1 };
        }
    }

    public class ParticleSystem : Component
    {
        bool playing = true;
        /// <summary>Alive while playing (plays on awake, loops until stopped).</summary>
        public bool isPlaying => playing;
        public bool enableEmission { get; set; } = true;
        ParticleSystem[] Tree() => GetComponentsInChildren<ParticleSystem>();
        public void Play() { playing = true; foreach (var p in Tree()) p.playing = true; }
        public void Stop() { playing = false; foreach (var p in Tree()) p.playing = false; }
        /// <summary>
        /// This does nothing here. Unity removes all live particles.
        /// </summary>
        public void Clear() { }
        public bool IsAlive() => IsAlive(true);
        /// <summary>
        /// Only the playing flags count here. In Unity a stopped system stays alive until its
        /// particles have died out.
        /// </summary>
        public bool IsAlive(bool withChildren)
        {
            if (playing) return true;
            if (withChildren) foreach (var p in Tree()) if (p.playing) return true;
            return false;
        }
    }

    // ---- lights ----
    public enum LightType { Spot, Directional, Point }
    public enum LightShadows { None, Hard, Soft }

    public class Light : Behaviour
    {
        public LightType type { get; set; } = LightType.Point;
        public Color color { get; set; } = Color.white;
        public float intensity { get; set; } = 1;
        public LightShadows shadows { get; set; } = LightShadows.None;
        public float shadowStrength { get; set; } = 1;
    }

    // ---- legacy animation ----
    public class AnimationState
    {
        public string name { get; set; } = "";
        public float speed { get; set; } = 1;
        /// <summary>A clip's length in seconds, given by the host (Host.Clip); 0 plays on until stopped.</summary>
        internal float length;
    }

    public class Animation : Behaviour, IEnumerable
    {
        List<AnimationState> states = new List<AnimationState>();
        AnimationState current;
        bool playing;

        /// <summary>The state of that name, made on demand.</summary>
        public AnimationState this[string name]
        {
            get
            {
                foreach (var s in states) if (s.name == name) return s;
                var n = new AnimationState { name = name ?? "" };
                states.Add(n);
                return n;
            }
        }
        float started;
        // As in Unity, a clip played once stops at its end (scaled time, at its speed); a state
        // without a length (no clip given) plays on, like a looping clip.
        public bool isPlaying => playing && !(current != null && current.length > 0
            && (Time.time - started) * Math.Abs(current.speed) >= current.length);
        public bool IsPlaying(string name) => isPlaying && current != null && current.name == name;
        public bool Play()
        {
            if (current == null && states.Count > 0) current = states[0];
            if (current == null) return false;
            playing = true; started = Time.time; return true;
        }
        public bool Play(string animation) { current = this[animation]; playing = true; started = Time.time; return true; }
        /// <summary>
        /// The animation switches at once with no blending. Unity fades the new animation in over a
        /// period.
        /// </summary>
        public void CrossFade(string animation) => Play(animation);
        /// <summary>
        /// The animation starts immediately instead of after the current one ends, as it would in
        /// Unity.
        /// </summary>
        public AnimationState PlayQueued(string animation) { Play(animation); return current; }
        public void Stop() => playing = false;
        public IEnumerator GetEnumerator() => states.ToArray().GetEnumerator();

        internal override void AfterClone()
        {
            var copies = new List<AnimationState>();
            AnimationState cur = null;
            foreach (var s in states)
            {
                var c = new AnimationState { name = s.name, speed = s.speed, length = s.length };
                if (s == current) cur = c;
                copies.Add(c);
            }
            states = copies; current = cur;
        }
    }

    // ---- gizmos (nothing is drawn) ----
    public static class Gizmos
    {
        public static Color color { get; set; } = Color.white;
        public static void DrawLine(Vector3 from, Vector3 to) { }
        public static void DrawRay(Vector3 from, Vector3 direction) { }
        public static void DrawCube(Vector3 center, Vector3 size) { }
        public static void DrawWireCube(Vector3 center, Vector3 size) { }
    }
}
