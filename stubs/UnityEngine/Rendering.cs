/*
 * Stand-in for the engine's rendering, sound and assets. Nothing is drawn or heard: renderers,
 * animators, particle systems and audio sources keep their state (colour, sprite, trigger,
 * emission, playing, mute) so that the host can print it. Assets are blank and have a name.
 */
using System;

namespace UnityEngine.Rendering {

    public enum ShadowCastingMode {
        Off,
        On
    }
}

namespace UnityEngine {

    public class Sprite : Object {
        public readonly Vector2 size;

        // Blank art the host makes: a name and a size in world units.
        public Sprite(string name, float width, float height) {
            this.name = name;
            size = new Vector2(width, height);
        }
    }

    public class Material : Object {
        public Material(string name) {
            this.name = name;
        }
    }

    public class RuntimeAnimatorController : Object {
        public RuntimeAnimatorController(string name) {
            this.name = name;
        }
    }

    public class AudioClip : Object {
        public float length = 1;

        public AudioClip(string name) {
            this.name = name;
        }
    }

    public class TextAsset : Object {
        private readonly string content;

        public TextAsset(string text) {
            content = text;
        }

        public string text { get { return content; } }
    }

    public class Renderer : Component {
        public bool enabled = true;
        public Material material;
        public string sortingLayerName = "Default";
        public int sortingOrder;
        public bool receiveShadows = true;
        public bool useLightProbes = true;
        public Rendering.ShadowCastingMode shadowCastingMode = Rendering.ShadowCastingMode.On;

        public virtual Bounds bounds { get { return new Bounds(transform.position, Vector3.zero); } }
    }

    public class SpriteRenderer : Renderer {
        public Sprite sprite;
        public Color color = Color.white;

        public override Bounds bounds {
            get {
                if (sprite == null) {
                    return base.bounds;
                }
                float hx = sprite.size.x / 2, hy = sprite.size.y / 2;
                return transform.boundsOf(new Vector2(-hx, -hy), new Vector2(hx, -hy), new Vector2(-hx, hy), new Vector2(hx, hy));
            }
        }
    }

    public class LineRenderer : Renderer {
        public Vector3[] positions = new Vector3[0];
        public float startWidth;
        public float endWidth;

        public void SetPosition(int index, Vector3 position) {
            positions[index] = position;
        }

        public void SetVertexCount(int count) {
            Array.Resize(ref positions, count);
        }

        public void SetWidth(float start, float end) {
            startWidth = start;
            endWidth = end;
        }
    }

    public class Animator : Behaviour {
        public RuntimeAnimatorController runtimeAnimatorController;
        public int triggerCount;

        /// <summary>
        /// Only counts calls and ignores the name; Unity sets the named trigger parameter on the
        /// controller.
        /// </summary>
        public void SetTrigger(string name) {
            triggerCount++;
        }
    }

    public class ParticleSystem : Component {
        public float playbackSpeed = 1;
        public float startSpeed = 5;
        public bool emissionEnabled = true;
        public float emissionRate = 10;

        public EmissionModule emission { get { return new EmissionModule(this); } }

        // A handle that writes through to its particle system.
        public struct EmissionModule {
            private readonly ParticleSystem system;

            internal EmissionModule(ParticleSystem system) {
                this.system = system;
            }

            public bool enabled { get { return system.emissionEnabled; } set { system.emissionEnabled = value; } }
            public MinMaxCurve rate { get { return new MinMaxCurve(system.emissionRate); } set { system.emissionRate = value.constant; } }
        }

        public struct MinMaxCurve {
            public readonly float constant;

            public MinMaxCurve(float constant) {
                this.constant = constant;
            }
        }
    }

    public class AudioSource : Behaviour {
        public AudioClip clip;
        public bool loop;
        public bool mute;
        public bool playOnAwake = true;
        public float pitch = 1;
        public float volume = 1;
        private bool playing;
        private float startedAt;

        // A sound that does not loop ends after its clip's length, in unscaled time.
        public bool isPlaying {
            get { return playing && clip != null && (loop || Time.unscaledTime - startedAt < clip.length); }
        }

        public void Play() {
            playing = true;
            startedAt = Time.unscaledTime;
        }

        public void Stop() {
            playing = false;
        }
    }

    public class Camera : Behaviour {
        public float orthographicSize = 3.6f;
        public Color backgroundColor;

        public static Camera main {
            get {
                foreach (Component c in Engine.LiveComponents()) {
                    if (c is Camera cam && cam.enabled && cam.gameObject.activeInHierarchy && cam.tag == "MainCamera") {
                        return cam;
                    }
                }
                return null;
            }
        }

        private float halfWidth { get { return orthographicSize * Screen.width / Screen.height; } }

        public Vector3 ScreenToWorldPoint(Vector3 position) {
            return ViewportToWorldPoint(new Vector3(position.x / Screen.width, position.y / Screen.height, position.z));
        }

        public Vector3 WorldToScreenPoint(Vector3 position) {
            Vector3 v = WorldToViewportPoint(position);
            return new Vector3(v.x * Screen.width, v.y * Screen.height, v.z);
        }

        /// <summary>
        /// Assumes an unrotated orthographic camera and ignores its rotation, unlike Unity. For
        /// example, with size 3.6 and a 1280 by 720 screen the half width is 6.4, so a point 6.4
        /// right of the camera maps to x = 6.4 / 12.8 + 0.5 = 1.
        /// </summary>
        public Vector3 WorldToViewportPoint(Vector3 position) {
            Vector3 c = transform.position;
            return new Vector3((position.x - c.x) / (2 * halfWidth) + 0.5f, (position.y - c.y) / (2 * orthographicSize) + 0.5f, position.z - c.z);
        }

        public Vector3 ViewportToWorldPoint(Vector3 position) {
            Vector3 c = transform.position;
            return new Vector3(c.x + (position.x - 0.5f) * 2 * halfWidth, c.y + (position.y - 0.5f) * 2 * orthographicSize, c.z + position.z);
        }
    }
}
