// Engine stand-in: components that draw or animate; nothing is drawn. An animator plays the states its
// controller declares (clips: name, length, events) when the game plays them; a state played out has ended
// and leaves the animator in no state.
using System.Linq;
using System.Text;

namespace UnityEngine
{
    public class TextMesh : Component
    {
        public string text = "";
    }

    /// <summary>
    /// A controller placeholder: a blank one holds no states; a view may declare its states as clips, the
    /// first its default state. It holds no parameters or transitions.
    /// </summary>
    public class RuntimeAnimatorController : Asset
    {
        internal AnimationClip[] animationClips = new AnimationClip[0];
    }

    /// <summary>
    /// Plays its controller's states; as in Unity, a state or parameter its controller does not hold is not
    /// found or kept.
    /// </summary>
    public class Animator : Behaviour
    {
        public RuntimeAnimatorController runtimeAnimatorController;

        [System.NonSerialized]
        private AnimationClip m_state;

        [System.NonSerialized]
        private float m_time;

        /// <summary>The name's CRC-32, as Unity hashes state and parameter names.</summary>
        public static int StringToHash(string name)
        {
            uint crc = 0xFFFFFFFFu;
            foreach (byte b in Encoding.UTF8.GetBytes(name))
            {
                crc ^= b;
                for (int k = 0; k < 8; k++)
                {
                    crc = (crc & 1) != 0 ? (crc >> 1) ^ 0xEDB88320u : crc >> 1;
                }
            }
            return (int)~crc;
        }

        public void SetInteger(string name, int value)
        {
        }

        public void SetInteger(int id, int value)
        {
        }

        /// <summary>A trigger of a state's name plays that state.</summary>
        public void SetTrigger(int id)
        {
            Play(id);
        }

        public void Play(string stateName)
        {
            Play(StringToHash(stateName));
        }

        /// <summary>0 plays the current state, or the default one, from its start.</summary>
        public void Play(int stateNameHash)
        {
            AnimationClip[] states = runtimeAnimatorController != null ? runtimeAnimatorController.animationClips : new AnimationClip[0];
            AnimationClip state = stateNameHash == 0 ? m_state ?? states.FirstOrDefault() : states.FirstOrDefault(c => StringToHash(c.name) == stateNameHash);
            if (state != null)
            {
                m_state = state;
                m_time = 0f;
            }
        }

        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex)
        {
            return new AnimatorStateInfo(m_state, m_time);
        }

        internal void Step(float deltaTime)
        {
            if (m_state == null)
            {
                return;
            }
            AnimationClip state = m_state;
            float from = m_time;
            m_time += deltaTime;
            bool ended = m_time >= state.length;
            if (ended)
            {
                m_state = null;
                m_time = 0f;
            }
            Clips.Send(gameObject, state.EventsBetween(from, ended ? state.length : m_time, ended));
        }
    }

    /// <summary>The animator's current state, or none: its name and how far it has played.</summary>
    public struct AnimatorStateInfo
    {
        private readonly AnimationClip m_state;
        private readonly float m_time;

        internal AnimatorStateInfo(AnimationClip state, float time)
        {
            m_state = state;
            m_time = time;
        }

        public float normalizedTime
        {
            get { return m_state == null || m_state.length == 0f ? 0f : m_time / m_state.length; }
        }

        public bool IsName(string name)
        {
            return m_state != null && m_state.name == name;
        }
    }
}
