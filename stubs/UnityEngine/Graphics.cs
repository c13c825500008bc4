// Stand-in for Unity's rendering, audio and animation components. Nothing is drawn and no sound
// plays: Camera maps screen to world orthographically, renderers and images keep their sprites and
// colours for the printed screen, AudioSource prints what it would play, and Animator records its
// triggers and sends the animation events the start gave it.
using System.Collections.Generic;
using System.Linq;
using EngineStandIn;

namespace UnityEngine
{
    public class Camera : Behaviour
    {
        [SerializeField] float m_OrthographicSize = 5f;

        public float orthographicSize
        {
            get { return m_OrthographicSize; }
            set { m_OrthographicSize = value; }
        }

        /// <summary>The first active camera.</summary>
        public static Camera main =>
            Runtime.AllObjects().Where(o => o.activeInHierarchy).Select(o => o.GetComponent<Camera>()).FirstOrDefault(c => c != null && c.enabled);

        float UnitsPerPixel => 2f * orthographicSize / Screen.height;

        /// <summary>
        /// The stub treats every camera as orthographic and unrotated and passes position.z through
        /// unchanged, where Unity also handles perspective cameras and reads z as a distance in
        /// front of the camera.
        /// </summary>
        public Vector3 ScreenToWorldPoint(Vector3 position)
        {
            var center = transform.position;
            return new Vector3(center.x + (position.x - Screen.width / 2f) * UnitsPerPixel,
                center.y + (position.y - Screen.height / 2f) * UnitsPerPixel, position.z);
        }

        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            var center = transform.position;
            return new Vector3(Screen.width / 2f + (position.x - center.x) / UnitsPerPixel,
                Screen.height / 2f + (position.y - center.y) / UnitsPerPixel, position.z - center.z);
        }
    }

    public class Texture2D : Object
    {
        public static Texture2D whiteTexture { get; } = new Texture2D { name = "white" };
    }

    public struct Rect
    {
        public float x, y, width, height;

        public Rect(float x, float y, float width, float height) { this.x = x; this.y = y; this.width = width; this.height = height; }
    }

    public class Sprite : Object
    {
        /// <summary>
        /// Ignores texture, rect and pivot and returns an empty sprite, where Unity builds the
        /// sprite from that region of the texture.
        /// </summary>
        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot) => new Sprite();
    }

    public class Renderer : Component
    {
        [SerializeField] bool m_Enabled = true;

        public bool enabled
        {
            get { return m_Enabled; }
            set { m_Enabled = value; }
        }
    }

    public class SpriteRenderer : Renderer
    {
        [SerializeField] Sprite m_Sprite;
        [SerializeField] Color m_Color = Color.white;
        [SerializeField] int m_SortingOrder;

        public Sprite sprite { get { return m_Sprite; } set { m_Sprite = value; } }
        public Color color { get { return m_Color; } set { m_Color = value; } }
        public int sortingOrder { get { return m_SortingOrder; } set { m_SortingOrder = value; } }
    }

    public class CanvasGroup : Component
    {
        [SerializeField] float m_Alpha = 1f;

        public float alpha { get { return m_Alpha; } set { m_Alpha = value; } }
    }

    public class AudioClip : Object
    {
        public float length { get; private set; }

        public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream) =>
            new AudioClip { name = name, length = (float)lengthSamples / frequency };
    }

    public static class AudioListener
    {
        public static float volume { get; set; } = 1f;
    }

    public class AudioSource : Behaviour
    {
        [SerializeField] AudioClip m_Clip;
        [SerializeField] bool m_Loop;
        float playStarted = -1;

        public AudioClip clip { get { return m_Clip; } set { m_Clip = value; } }
        public bool loop { get { return m_Loop; } set { m_Loop = value; } }
        public float volume { get; set; } = 1f;
        public float pitch { get; set; } = 1f;
        public float spatialBlend { get; set; }

        /// <summary>
        /// Worked out only from Time.time and the clip length, so unlike Unity, pitch does not
        /// change when playback ends.
        /// </summary>
        public bool isPlaying => playStarted >= 0 && clip != null && (loop || Time.time < playStarted + clip.length);

        public void Play()
        {
            playStarted = Time.time;
            Debug.Log("[Audio] play " + clip?.name + (AudioListener.volume == 0 ? " (muted)" : ""));
        }

        public void Stop() => playStarted = -1;
    }

    [System.Serializable]
    public class AnimationEvent
    {
        public string functionName;
        public string stringParameter;
        public float time;
    }

    public class Animator : Behaviour
    {
        /// <summary>Stand-in only: the clip's events, sent to the object's components this long after it is enabled.</summary>
        public List<AnimationEvent> events = new List<AnimationEvent>();

        /// <summary>Stand-in only: the triggers set, in order.</summary>
        public readonly List<string> Triggers = new List<string>();

        public float speed { get; set; } = 1f;
        public int playedState { get; private set; }
        public float playedTime { get; private set; }

        public static int StringToHash(string name)
        {
            unchecked
            {
                int hash = (int)2166136261;
                foreach (char c in name)
                    hash = (hash ^ c) * 16777619;
                return hash;
            }
        }

        public void SetTrigger(string name) => Triggers.Add(name);

        /// <summary>
        /// Only stores the hash and the time; unlike Unity, no state is entered and the layer is
        /// ignored.
        /// </summary>
        public void Play(int stateNameHash, int layer, float normalizedTime)
        {
            playedState = stateNameHash;
            playedTime = normalizedTime;
        }

        void OnEnable()
        {
            foreach (var e in events)
            {
                var animationEvent = e;
                Runtime.Schedule(this, animationEvent.time, () =>
                {
                    if (isActiveAndEnabled)
                        gameObject.SendMessage(animationEvent.functionName, animationEvent.stringParameter);
                });
            }
        }
    }
}
