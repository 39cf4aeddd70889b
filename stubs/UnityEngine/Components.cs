// Stand-in for the engine's components that hold values (UnityEngine, .UI, TMPro), the Animator with the
// clip events a host attaches, and UnityEngine.Events / .EventSystems.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Camera : Behaviour
    {
        public float orthographicSize = 5;
        /// <summary>
        /// The first enabled camera on an active object, whatever its tag, unlike Unity, which
        /// takes the camera tagged MainCamera.
        /// </summary>
        public static Camera main => Engine.Live<Camera>().FirstOrDefault(c => c.enabled);
        // The screen is 1080 x 1920 pixels.
        public Vector3 ScreenToWorldPoint(Vector3 p)
        {
            // Treats the camera as orthographic and unrotated, unlike Unity, which applies the
            // camera's own projection and rotation.
            float unit = orthographicSize / 960f;
            Vector3 c = transform.position;
            return new Vector3(c.x + (p.x - 540) * unit, c.y + (p.y - 960) * unit, c.z + p.z);
        }
    }

    public class Sprite : Object { public Sprite(string name) { this.name = name; } }
    public class AudioClip : Object { public AudioClip(string name) { this.name = name; } }
    public class Renderer : Behaviour { }
    public class SpriteRenderer : Renderer
    {
        public Color color = Color.white;
        public Sprite sprite;
        public Vector2 size;
    }
    public class Canvas : Behaviour { }
    public class LineRenderer : Renderer
    {
        public Vector3[] positions = new Vector3[0];
        public void SetPositions(Vector3[] points) => positions = points.ToArray();
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        /// <summary>
        /// Only logs the clip's name; no sound plays.
        /// </summary>
        public void PlayOneShot(AudioClip clip) => Debug.Log("Sound: " + (clip == null ? "none" : clip.name));
    }

    public class ParticleSystem : Component
    {
        internal Color startColor = Color.white;
        public bool enableEmission = true;
        public MainModule main => new MainModule(this);
        public struct MainModule
        {
            readonly ParticleSystem system;
            internal MainModule(ParticleSystem system) { this.system = system; }
            public Color startColor { get => system.startColor; set => system.startColor = value; }
        }
    }

    /// <summary>Records the state played; the events a host attached to a state are sent with SendMessage
    /// after their times (scaled), as the clip's events would be. The first state plays when enabled.</summary>
    public class Animator : Behaviour
    {
        readonly Dictionary<string, List<(float time, string method)>> events = new Dictionary<string, List<(float, string)>>();
        public string defaultState;
        public string state { get; private set; }
        int played;

        public void AddEvent(string state, float time, string method)
        {
            if (!events.ContainsKey(state)) events[state] = new List<(float, string)>();
            events[state].Add((time, method));
        }

        public void Play(string stateName)
        {
            state = stateName;
            int run = ++played;
            if (!events.TryGetValue(stateName, out var list) || !gameObject.activeInHierarchy) return;
            var host = gameObject.GetComponent<MonoBehaviour>();
            foreach (var (time, method) in list.OrderBy(e => e.time))
                Engine.StartCoroutine(host ?? (Behaviour)this, Engine.Later(time, () => { if (run == played && enabled) SendMessage(method); }), null);
        }

        internal override void Enabled()
        {
            if (defaultState != null && state == null) Play(defaultState);
        }
    }
}

namespace UnityEngine.UI
{
    public class Image : Behaviour
    {
        public Sprite sprite;
        public Color color = Color.white;
        public RectTransform rectTransform => transform as RectTransform;
    }

    public class Slider : Behaviour
    {
        float value_;
        public float value { get => value_; set => value_ = Mathf.Clamp01(value); }
    }

    /// <summary>
    /// Setting isOn calls no listener here, unlike Unity's Toggle, which invokes onValueChanged.
    /// </summary>
    public class Toggle : Behaviour { public bool isOn; }

    public class Scrollbar : Behaviour
    {
        /// <summary>
        /// Neither value nor size is clamped here, unlike Unity's Scrollbar, which keeps both
        /// within 0 to 1.
        /// </summary>
        public float value;
        public float size;
    }
}

namespace TMPro
{
    public class TextMeshProUGUI : UnityEngine.Behaviour
    {
        public string text = "";
        public UnityEngine.Color color = UnityEngine.Color.white;
    }
}

namespace UnityEngine.Events
{
    public delegate void UnityAction();

    public abstract class UnityEventBase { }

    public class UnityEvent : UnityEventBase
    {
        readonly List<UnityAction> listeners = new List<UnityAction>();
        public void AddListener(UnityAction call) => listeners.Add(call);
        public void RemoveAllListeners() => listeners.Clear();
        public void Invoke() { foreach (var l in listeners.ToList()) l(); }
    }
}

namespace UnityEngine.EventSystems
{
    public class EventSystem : Behaviour
    {
        public static EventSystem current => FindObjectOfType<EventSystem>();
        // The host's pointer never rests over a UI element.
        public bool IsPointerOverGameObject(int pointerId = -1) => false;
    }
}
