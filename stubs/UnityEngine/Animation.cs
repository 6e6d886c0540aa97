// Engine stand-in: the legacy Animation component, its states and WrapMode. Clips play nothing: a state is
// playing from Play until Stop or another Play, its time does not run, and no event fires.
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

        /// <summary>Plays at once when nothing plays; otherwise it would start when the others end, which they never do here.</summary>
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
    }

    /// <summary>A clip's playback state; its time moves only when the code sets it.</summary>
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
    }

    /// <summary>A blank clip placeholder: it holds no frames, so its length is 0.</summary>
    public class AnimationClip : Asset
    {
        public float length
        {
            get { return 0f; }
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
