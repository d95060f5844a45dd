// Stand-in for the Unity engine's rendering, animation and audio (UnityEngine): nothing is drawn
// or heard; each component keeps the state that the scripts set, and the animator sends the
// animation events that the host registers on it.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Sprite : Object
    {
        public Bounds bounds;

        public Sprite(string name, Vector2 size)
        {
            this.name = name;
            bounds = new Bounds(Vector3.zero, size);
        }
    }

    public class Material : Object
    {
        readonly Dictionary<string, float> floats = new Dictionary<string, float>();

        public void SetFloat(string name, float value)
        {
            floats[name] = value;
        }
    }

    public class Renderer : Component
    {
        public bool enabled = true;

        /// <summary>
        /// Nothing is drawn, so the bounds are only the object's position.
        /// </summary>
        public Bounds bounds
        {
            get { return new Bounds(transform.position, Vector3.zero); }
        }
    }

    public class SpriteRenderer : Renderer
    {
        public Sprite sprite;
    }

    public class MeshRenderer : Renderer
    {
    }

    public class Canvas : Behaviour
    {
    }

    public class ParticleSystem : Component
    {
        float radius;
        MinMaxCurve startSize;
        MinMaxCurve startLifetime;

        public float time;

        public bool isPlaying { get; private set; }

        public ShapeModule shape
        {
            get { return new ShapeModule { system = this }; }
        }

        public MainModule main
        {
            get { return new MainModule { system = this }; }
        }

        public void Play()
        {
            isPlaying = true;
        }

        public struct ShapeModule
        {
            internal ParticleSystem system;

            public float radius
            {
                get { return system.radius; }
                set { system.radius = value; }
            }
        }

        public struct MainModule
        {
            internal ParticleSystem system;

            public MinMaxCurve startSize
            {
                get { return system.startSize; }
                set { system.startSize = value; }
            }

            public MinMaxCurve startLifetime
            {
                get { return system.startLifetime; }
                set { system.startLifetime = value; }
            }
        }

        public struct MinMaxCurve
        {
            public float constantMin;
            public float constantMax;

            public MinMaxCurve(float constant) : this(constant, constant)
            {
            }

            public MinMaxCurve(float min, float max)
            {
                constantMin = min;
                constantMax = max;
            }
        }
    }

    /// <summary>
    /// Keeps its parameters. The host registers its clips' events: when a parameter changes to a value
    /// (a trigger: each time it is set), the message is sent to this object after the clip time, in
    /// scaled time. A bool that changes again before then drops the event that its old value started.
    /// </summary>
    public class Animator : Behaviour
    {
        internal static readonly List<(Animator animator, string parameter, float time, string message)> pending = new List<(Animator, string, float, string)>();

        readonly Dictionary<string, object> parameters = new Dictionary<string, object>();
        readonly List<(string parameter, object value, float clipTime, string message)> clipEvents = new List<(string, object, float, string)>();

        public void AddClipEvent(string parameter, object value, float clipTime, string message)
        {
            clipEvents.Add((parameter, value, clipTime, message));
        }

        public bool GetBool(string name)
        {
            return parameters.TryGetValue(name, out object value) && (bool)value;
        }

        public void SetBool(string name, bool value)
        {
            Set(name, value, false);
        }

        public void SetInteger(string name, int value)
        {
            Set(name, value, 0);
        }

        public void SetTrigger(string name)
        {
            Changed(name, null);
        }

        void Set(string name, object value, object initial)
        {
            if (!Equals(parameters.TryGetValue(name, out object old) ? old : initial, value))
            {
                parameters[name] = value;
                pending.RemoveAll(entry => entry.animator == this && entry.parameter == name);
                Changed(name, value);
            }
        }

        void Changed(string name, object value)
        {
            foreach (var clip in clipEvents.Where(clip => clip.parameter == name && Equals(clip.value, value)))
            {
                pending.Add((this, name, Time.time + clip.clipTime, clip.message));
            }
        }

        internal static void Tick()
        {
            foreach (var entry in pending.Where(entry => Time.time >= entry.time).ToList())
            {
                pending.Remove(entry);
                if (entry.animator.enabled && entry.animator.gameObject.activeInHierarchy)
                {
                    EngineHost.Send(entry.animator.gameObject, entry.message);
                }
            }
        }
    }

    public class AudioClip : Object
    {
        public AudioClip(string name)
        {
            this.name = name;
        }
    }

    /// <summary>
    /// Makes no sound: it keeps what plays, at what volume, and whether it is paused.
    /// </summary>
    public class AudioSource : Behaviour
    {
        bool paused;

        public AudioClip clip;
        public float volume = 1f;
        public bool loop;

        public bool isPlaying { get; private set; }

        public void Play()
        {
            isPlaying = true;
            paused = false;
        }

        public void PlayOneShot(AudioClip clip, float volumeScale = 1f)
        {
        }

        public void Pause()
        {
            paused = paused || isPlaying;
            isPlaying = false;
        }

        public void UnPause()
        {
            isPlaying = isPlaying || paused;
            paused = false;
        }

        public void Stop()
        {
            isPlaying = paused = false;
        }
    }
}
