// Stand-in for what the game engine only draws or plays (UnityEngine, UnityEngine.UI): plain
// recorders that keep what was set or played, so the screen dump and the tests can read it.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class AnimationClip : Object
    {
        public float length;
    }

    public class AnimationState
    {
        public string name;
        public float time;
    }

    public class Animation : Behaviour
    {
        public AnimationClip clip;
        public readonly List<string> played = new List<string>();
        readonly Dictionary<string, AnimationState> states = new Dictionary<string, AnimationState>();
        public bool isPlaying { get; private set; }

        /// <summary>
        /// An unknown name creates and keeps a new state, unlike Unity, which returns null.
        /// </summary>
        public AnimationState this[string name] => states.TryGetValue(name, out var s) ? s : states[name] = new AnimationState { name = name };

        public bool Play() => Play(clip ? clip.name : "default");

        /// <summary>
        /// Always records the name and returns true, even when no clip of that name exists, unlike
        /// Unity, which returns false for a clip it cannot play.
        /// </summary>
        public bool Play(string animation)
        {
            played.Add(animation);
            isPlaying = true;
            return true;
        }

        public void Stop() => isPlaying = false;

        public void Rewind()
        {
            foreach (var s in states.Values)
                s.time = 0f;
        }

        public void Sample()
        {
        }

        internal override string Describe() => isPlaying ? "playing " + played.Last() : base.Describe();
    }

    public class Animator : Behaviour
    {
        static readonly Dictionary<int, string> names = new Dictionary<int, string>();
        public readonly List<string> played = new List<string>();

        public static int StringToHash(string name)
        {
            var hash = name.Aggregate(17, (h, c) => h * 31 + c);
            names[hash] = name;
            return hash;
        }

        public void Play(string stateName) => played.Add(stateName);

        /// <summary>
        /// The layer is ignored, and a hash that did not come from StringToHash above throws
        /// KeyNotFoundException, unlike Unity, which looks the state up by hash on that layer.
        /// </summary>
        public void Play(int stateNameHash, int layer, float normalizedTime) => played.Add(names[stateNameHash] + "@" + normalizedTime);

        internal override string Describe() => isEnabled ? played.LastOrDefault() : "stopped";
    }

    public class AudioClip : Object
    {
        public float length { get; private set; }

        public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream) =>
            new AudioClip { name = name, length = (float)lengthSamples / frequency };
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public float volume = 1f;
        public int playCount;
        public bool isPlaying { get; private set; }

        public void Play()
        {
            playCount++;
            isPlaying = true;
        }

        public void Stop() => isPlaying = false;

        internal override string Describe() => isPlaying ? $"playing {(clip ? clip.name : "sound")} at {volume:0.##}" : null;
    }

    public class ParticleSystem : Component
    {
        public struct Burst
        {
            public float time;
            public short count;

            public Burst(float time, short count)
            {
                this.time = time;
                this.count = count;
            }
        }

        public struct EmissionModule
        {
            internal ParticleSystem system;

            public void SetBursts(Burst[] bursts) => system.bursts = bursts;
        }

        public Burst[] bursts = new Burst[0];
        public int emitted, playCount;
        public bool isPlaying { get; private set; }
        public EmissionModule emission => new EmissionModule { system = this };

        public void Play()
        {
            playCount++;
            isPlaying = true;
        }

        public void Stop() => isPlaying = false;

        public void Emit(int count) => emitted += count;

        internal override string Describe() => isPlaying ? "playing" : null;
    }

    public class Shader : Object
    {
        /// <summary>
        /// Always returns a new shader with the asked name, unlike Unity, which returns null for a
        /// shader it cannot find.
        /// </summary>
        public static Shader Find(string name) => new Shader { name = name };
    }

    /// <summary>A material has the colour properties that were set on it or on the one it was copied from.</summary>
    public class Material : Object
    {
        readonly Dictionary<string, Color> colors = new Dictionary<string, Color>();

        public Material(Shader shader)
        {
            name = shader.name;
        }

        public Material(Material source)
        {
            name = source.name;
            foreach (var pair in source.colors)
                colors[pair.Key] = pair.Value;
        }

        public bool HasProperty(string name) => colors.ContainsKey(name);

        public void SetColor(string name, Color value) => colors[name] = value;

        public Color GetColor(string name) => colors[name];
    }

    namespace Rendering
    {
        public enum ShadowCastingMode
        {
            Off,
            On,
            TwoSided,
            ShadowsOnly
        }
    }

    public class Renderer : Component
    {
        public Material sharedMaterial;
        public Rendering.ShadowCastingMode shadowCastingMode;

        public Material material
        {
            // Returns the shared material itself, unlike Unity, which gives the renderer its own
            // copy on first read.
            get { return sharedMaterial; }
            set { sharedMaterial = value; }
        }
    }

    public class ParticleSystemRenderer : Renderer
    {
    }

    public class Mesh : Object
    {
    }

    public class MeshFilter : Component
    {
        public Mesh mesh;

        internal override string Describe() => mesh ? "mesh " + mesh.name : null;
    }

    public class Texture : Object
    {
    }

    public class Texture2D : Texture
    {
        public Texture2D(int width, int height)
        {
        }
    }

    public class Sprite : Object
    {
    }

    public class Font : Object
    {
    }

    public class SpriteRenderer : Renderer
    {
        public Sprite sprite;

        internal override string Describe() => sprite ? "sprite " + sprite.name : null;
    }

    public class Camera : Behaviour
    {
    }

    public class TextMesh : Component
    {
        public string text;
        public Font font;

        internal override string Describe() => $"\"{text}\"";
    }

    public class CanvasGroup : Behaviour
    {
        public float alpha = 1f;
        public bool interactable = true;
        public bool blocksRaycasts = true;

        internal override string Describe() => $"alpha {alpha:0.##}" + (interactable ? "" : " locked");
    }
}

namespace UnityEngine.UI
{
    public class Graphic : Behaviour
    {
        public Color color = Color.white;
    }

    public class Text : Graphic
    {
        public string text = "";
        public Font font;

        internal override string Describe() => $"\"{text}\"";
    }

    public class Image : Graphic
    {
        public Sprite sprite;

        public void SetNativeSize()
        {
        }

        internal override string Describe() => sprite ? "sprite " + sprite.name : null;
    }

    public class Selectable : Behaviour
    {
        public bool interactable = true;
        public Image image;

        internal override string Describe() => interactable ? null : "not interactable";
    }

    public class Button : Selectable
    {
    }

    public class ScrollRect : Behaviour
    {
        public float verticalNormalizedPosition = 1f;
    }

    public class GraphicRaycaster : Behaviour
    {
    }

    public class VerticalLayoutGroup : Behaviour
    {
    }
}
