// Engine stand-in: the legacy Animation component, its states and WrapMode. A clip that a view declares (name,
// length, events) plays for its length from Play (or, played automatically, from the object's enabling), sends its
// events to its object by SendMessage at their times, then ends; a clip of no length ends at once. Nothing is posed.
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Animation : Behaviour, IEnumerable
    {
        private AnimationClip m_Animation;

        private AnimationClip[] m_Animations = new AnimationClip[0];

        [System.NonSerialized]
        private List<AnimationState> m_states;

        [System.NonSerialized]
        private bool m_wasActive;

        public AnimationClip clip
        {
            get { return m_Animation; }
        }

        public WrapMode wrapMode { get; set; }

        private List<AnimationState> States
        {
            get
            {
                if (m_states == null)
                {
                    m_states = new List<AnimationState>();
                    foreach (AnimationClip c in m_Animations.Concat(new[] { m_Animation }))
                    {
                        if (c != null && !m_states.Any(s => s.name == c.name))
                        {
                            m_states.Add(new AnimationState(c, c.name));
                        }
                    }
                }
                return m_states;
            }
        }

        public AnimationState this[string name]
        {
            get { return States.FirstOrDefault(s => s.name == name); }
        }

        public bool isPlaying
        {
            get { return States.Any(s => s.enabled); }
        }

        public bool IsPlaying(string name)
        {
            AnimationState state = this[name];
            return state != null && state.enabled;
        }

        public AnimationClip GetClip(string name)
        {
            AnimationState state = this[name];
            return state == null ? null : state.clip;
        }

        public bool Play()
        {
            return m_Animation != null && Play(m_Animation.name);
        }

        public bool Play(string animation)
        {
            AnimationState state = this[animation];
            if (state == null)
            {
                return false;
            }
            foreach (AnimationState s in States)
            {
                s.enabled = false;
            }
            state.enabled = true;
            state.time = 0f;
            return true;
        }

        /// <summary>Plays at once when nothing plays; the game queues only on clips no view declares.</summary>
        public AnimationState PlayQueued(string animation)
        {
            if (!isPlaying)
            {
                Play(animation);
            }
            return this[animation];
        }

        public void CrossFade(string animation)
        {
            Play(animation);
        }

        public void CrossFade(string animation, float fadeLength)
        {
            Play(animation);
        }

        public void Stop()
        {
            foreach (AnimationState s in States)
            {
                s.enabled = false;
                s.time = 0f;
            }
        }

        /// <summary>Nothing is posed: sampling changes nothing.</summary>
        public void Sample()
        {
        }

        public IEnumerator GetEnumerator()
        {
            return States.ToArray().GetEnumerator();
        }

        /// <summary>
        /// The frame's step: the default clip plays when the object is enabled (unless another plays), all
        /// stop when it is disabled; the playing states' time runs and their events are sent.
        /// </summary>
        internal void Step(float deltaTime)
        {
            bool active = isActiveAndEnabled;
            if (active != m_wasActive)
            {
                m_wasActive = active;
                if (!active)
                {
                    Stop();
                }
                else if (!isPlaying)
                {
                    Play();
                }
            }
            if (!active)
            {
                return;
            }
            foreach (AnimationState s in States.ToArray())
            {
                if (s.enabled)
                {
                    Clips.Send(gameObject, s.Advance(deltaTime));
                }
            }
        }
    }

    /// <summary>A clip's playback state: its time runs by the frame's time times its speed.</summary>
    public class AnimationState
    {
        internal AnimationState(AnimationClip clip, string name)
        {
            this.clip = clip;
            this.name = name;
        }

        public AnimationClip clip { get; }

        public string name { get; }

        public bool enabled { get; set; }

        public float speed { get; set; } = 1f;

        public float time { get; set; }

        public WrapMode wrapMode { get; set; }

        public float length
        {
            get { return clip.length; }
        }

        public float normalizedTime
        {
            get { return length == 0f ? 0f : time / length; }
            set { time = value * length; }
        }

        /// <summary>Runs the time; the clip ends at its length. Returns the events passed.</summary>
        internal List<string> Advance(float deltaTime)
        {
            float from = time;
            time += deltaTime * speed;
            if (time >= length)
            {
                time = length;
                enabled = false;
                return clip.EventsBetween(from, length, true);
            }
            return clip.EventsBetween(from, time, false);
        }
    }

    /// <summary>
    /// A clip placeholder: a blank one holds no frames (length 0, no events); a view may give its length and
    /// its events (time, function name).
    /// </summary>
    public class AnimationClip : Asset
    {
        public float length;

        internal ClipEvent[] events = new ClipEvent[0];

        /// <summary>The functions of the events from one time up to another, in time order.</summary>
        internal List<string> EventsBetween(float from, float to, bool toIncluded)
        {
            return events.Where(e => e.time >= from && (e.time < to || (toIncluded && e.time <= to)))
                .OrderBy(e => e.time).Select(e => e.functionName).ToList();
        }
    }

    internal class ClipEvent
    {
        public float time;
        public string functionName;
    }

    /// <summary>The clips' part of the frame: the animations and animators in the scene, stepped after Update.</summary>
    internal static class Clips
    {
        private static readonly List<Behaviour> s_players = new List<Behaviour>();

        internal static void Track(Component c)
        {
            if (c is Animation || c is Animator)
            {
                s_players.Add((Behaviour)c);
            }
        }

        internal static void Reset()
        {
            s_players.Clear();
        }

        internal static void Step(float deltaTime)
        {
            s_players.RemoveAll(p => !p);
            foreach (Behaviour p in s_players.ToArray())
            {
                if (p is Animation animation)
                {
                    animation.Step(deltaTime);
                }
                else if (p.isActiveAndEnabled)
                {
                    ((Animator)p).Step(deltaTime);
                }
            }
        }

        /// <summary>An event calls its function on the clip's object, as Unity's animation events do.</summary>
        internal static void Send(GameObject target, List<string> functions)
        {
            foreach (string function in functions)
            {
                target.SendMessage(function);
            }
        }
    }

    public enum WrapMode
    {
        Once = 1,
        Loop = 2,
        PingPong = 4,
        ClampForever = 8,
    }
}
