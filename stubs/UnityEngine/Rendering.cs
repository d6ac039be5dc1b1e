// Stand-in for the Unity engine: rendering data holders (camera, renderers, materials, textures, sprites,
// particles) and the Animator, whose clips are blank: states and times only, no animation events.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Camera : Behaviour
    {
        // the first active, enabled camera of the loaded scenes
        public static Camera main
        {
            get
            {
                // Unity returns the first enabled camera tagged MainCamera; this stub ignores the
                // tag and takes any active, enabled camera.
                foreach (GameObject go in Engine.objects)
                    if (!go.destroyed && go.activeInHierarchy && !go.InPrefab)
                        foreach (Component c in go.components)
                            if (c is Camera cam && !cam.destroyed && cam.isEnabled)
                                return cam;
                return null;
            }
        }
    }

    public class Texture : Object
    {
    }

    public class Sprite : Object
    {
        // as in Unity, no public constructor: a sprite comes from an asset (Resources.Load)
        internal Sprite()
        {
        }
    }

    public class Shader
    {
        static readonly Dictionary<string, int> ids = new Dictionary<string, int>();

        public static int PropertyToID(string name)
        {
            if (!ids.TryGetValue(name, out int id))
                ids[name] = id = ids.Count + 1;
            return id;
        }
    }

    public class Material : Object
    {
        internal readonly Dictionary<int, Texture> textures = new Dictionary<int, Texture>();

        public void SetTexture(int nameID, Texture value)
        {
            textures[nameID] = value;
        }

        public void SetTexture(string name, Texture value)
        {
            textures[Shader.PropertyToID(name)] = value;
        }
    }

    public class MaterialPropertyBlock
    {
        internal readonly Dictionary<int, Color> colors = new Dictionary<int, Color>();

        public void SetColor(int nameID, Color value)
        {
            colors[nameID] = value;
        }
    }

    public class Renderer : Component
    {
        public bool enabled = true;
        internal MaterialPropertyBlock block;

        public void SetPropertyBlock(MaterialPropertyBlock properties)
        {
            block = properties;
        }
    }

    public class MeshRenderer : Renderer
    {
    }

    public class SpriteRenderer : Renderer
    {
        public Sprite sprite;
    }

    public class ParticleSystem : Component
    {
        internal MinMaxGradient color;
        internal int plays;

        public MainModule main => new MainModule { system = this };

        public void Play()
        {
            // Only counts the calls; no particles are emitted, unlike Unity.
            plays++;
        }

        public struct MainModule
        {
            internal ParticleSystem system;

            public MinMaxGradient startColor
            {
                get { return system.color; }
                set { system.color = value; }
            }
        }

        public struct MinMaxGradient
        {
            internal Color color;

            public static implicit operator MinMaxGradient(Color color)
            {
                return new MinMaxGradient { color = color };
            }
        }
    }

    public struct AnimatorStateInfo
    {
        public float normalizedTime { get; internal set; }
    }

    public class Animator : Behaviour
    {
        // for tests: the state last played
        public string CurrentState;
        internal float startTime;
        internal double playedAt;
        internal readonly Dictionary<string, float> floats = new Dictionary<string, float>();

        /// <summary>
        /// The layer is ignored here, while Unity plays the state on the given layer.
        /// </summary>
        public void Play(string stateName, int layer, float normalizedTime)
        {
            CurrentState = stateName;
            startTime = normalizedTime;
            playedAt = Engine.time;
        }

        // blank clips of one second: normalized time advances one unit a second of game time
        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex)
        {
            return new AnimatorStateInfo { normalizedTime = startTime + (float)(Engine.time - playedAt) };
        }

        public void SetFloat(string name, float value)
        {
            floats[name] = value;
        }
    }
}
