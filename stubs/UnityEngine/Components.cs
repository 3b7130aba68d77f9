// Stand-in for the game engine's built-in components (UnityEngine): physics as data with no
// solver, camera, audio, particles and rendering data. Each keeps and reports its state; nothing
// is drawn, heard or simulated.
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>
    /// The engine's components, reduced to plain data: physics, camera, audio, particle, material
    /// and text types hold whatever values scripts set. Only AudioSource, ParticleSystem and
    /// Material add behaviour: recording plays, counting aging particles and storing properties by
    /// name.
    /// </summary>
    public enum RigidbodyConstraints
    {
        None = 0,
        FreezeRotation = 112
    }

    /// <summary>
    /// Velocities and settings only: the host moves bodies as physics would.
    /// </summary>
    public class Rigidbody : Component
    {
        public Vector3 velocity;
        public Vector3 angularVelocity;
        public bool isKinematic;
        public RigidbodyConstraints constraints;
    }

    public struct JointDrive
    {
        public float positionSpring;
        public float positionDamper;
        public float maximumForce;
    }

    public class ConfigurableJoint : Component
    {
        public Quaternion targetRotation = Quaternion.identity;
        public JointDrive slerpDrive;
    }

    public class Collider : Component
    {
    }

    public struct ContactPoint
    {
        public Vector3 point;

        public ContactPoint(Vector3 point)
        {
            this.point = point;
        }
    }

    /// <summary>
    /// A contact the host builds and sends as OnCollisionEnter.
    /// </summary>
    public class Collision
    {
        public Vector3 relativeVelocity;
        public ContactPoint[] contacts;
        public GameObject gameObject;

        public Collision(GameObject other, Vector3 relativeVelocity, params Vector3[] points)
        {
            gameObject = other;
            this.relativeVelocity = relativeVelocity;
            contacts = System.Array.ConvertAll(points, p => new ContactPoint(p));
        }
    }

    public class Camera : Behaviour
    {
        /// <summary>
        /// This is a fixed default here. The engine's own Camera derives its aspect from the screen
        /// or target size unless a script sets it.
        /// </summary>
        public float aspect = 16f / 9f;

        /// <summary>
        /// The first enabled camera on an active object tagged "MainCamera".
        /// </summary>
        public static Camera main
        {
            get
            {
                foreach (GameObject go in GameObject.FindGameObjectsWithTag("MainCamera"))
                {
                    Camera cam = go.GetComponent<Camera>();
                    if (cam != null && cam.enabled)
                    {
                        return cam;
                    }
                }

                return null;
            }
        }
    }

    public class AudioClip : Object
    {
        public AudioClip()
        {
        }

        public AudioClip(string name)
        {
            this.name = name;
        }
    }

    /// <summary>
    /// Keeps what it is told to play, in order, in played.
    /// </summary>
    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public float volume = 1f;
        public bool playOnAwake = true;
        public bool isPlaying;
        public Audio.AudioMixerGroup outputAudioMixerGroup;
        public readonly List<AudioClip> played = new List<AudioClip>();

        public void Play()
        {
            isPlaying = true;
            played.Add(clip);
        }

        public void Stop() => isPlaying = false;
        public void PlayOneShot(AudioClip c, float volumeScale = 1f) => played.Add(c);
    }

    /// <summary>
    /// Counts particles and lets each live for startLifetime seconds; nothing is drawn. It plays
    /// from its Awake, as the engine's default; one that does not loop stops emitting after
    /// duration seconds.
    /// </summary>
    public class ParticleSystem : Component
    {
        private readonly List<float> ages = new List<float>();
        private bool emitting = true;
        private float playTime;

        public bool isPlaying;
        public float startSpeed = 5f;
        public float startLifetime = 1f;
        public bool loop = true;
        public float duration = 5f;

        public struct EmissionModule
        {
            internal ParticleSystem system;

            public bool enabled
            {
                get { return system.emitting; }
                set { system.emitting = value; }
            }
        }

        public EmissionModule emission => new EmissionModule { system = this };

        private void Awake() => Play();

        public void Play()
        {
            isPlaying = true;
            playTime = 0f;
        }

        public void Stop() => isPlaying = false;

        public void Emit(int count)
        {
            for (int i = 0; i < count; i++)
            {
                ages.Add(0f);
            }
        }

        public bool IsAlive() => isPlaying || ages.Count > 0;

        internal void Tick(float dt)
        {
            if (isPlaying && gameObject.live)
            {
                if (emitting)
                {
                    // This emits exactly one particle per frame while playing and emitting,
                    // whatever the frame time. The engine's particle system follows its emission
                    // rate instead.
                    Emit(1);
                }

                playTime += dt;
                isPlaying = loop || playTime < duration;
            }

            for (int i = 0; i < ages.Count; i++)
            {
                ages[i] += dt;
            }

            ages.RemoveAll(a => a >= startLifetime);
        }
    }

    public class Sprite : Object
    {
    }

    public class Mesh : Object
    {
    }

    public class Material : Object
    {
        private readonly Dictionary<string, float> floats = new Dictionary<string, float>();
        private readonly Dictionary<string, Color> colors = new Dictionary<string, Color>();

        public Color color
        {
            get { return GetColor("_Color"); }
            set { SetColor("_Color", value); }
        }

        public void SetFloat(string property, float value) => floats[property] = value;
        public float GetFloat(string property) => floats.TryGetValue(property, out float v) ? v : 0f;
        public void SetColor(string property, Color value) => colors[property] = value;
        public Color GetColor(string property) => colors.TryGetValue(property, out Color c) ? c : Color.white;
    }

    public static class RenderSettings
    {
        public static Material skybox = new Material();
    }

    public class Renderer : Component
    {
        public Material sharedMaterial;
    }

    public class MeshRenderer : Renderer
    {
    }

    public class SpriteRenderer : Renderer
    {
        public Sprite sprite;
        public Color color = Color.white;
        public int sortingOrder;
    }

    public class Font : Object
    {
        public Material material = new Material();
    }

    public enum TextAnchor
    {
        MiddleCenter
    }

    [RequireComponent(typeof(MeshRenderer))]
    public class TextMesh : Component
    {
        public string text;
        public Font font;
        public TextAnchor anchor;
        public int fontSize;
        public Color color = Color.white;
    }

    public class CanvasGroup : Component
    {
        public float alpha = 1f;
        public bool interactable = true;
    }
}

namespace UnityEngine.Audio
{
    public class AudioMixerGroup : Object
    {
    }

    /// <summary>
    /// Keeps the exposed parameters set on it.
    /// </summary>
    public class AudioMixer : Object
    {
        private readonly Dictionary<string, float> parameters = new Dictionary<string, float>();

        /// <summary>
        /// This accepts any name and always reports success. The engine's mixer returns false for a
        /// name that is not an exposed parameter, and GetFloat below knows only the names set here.
        /// </summary>
        public bool SetFloat(string name, float value)
        {
            parameters[name] = value;
            return true;
        }

        public bool GetFloat(string name, out float value) => parameters.TryGetValue(name, out value);
    }
}
