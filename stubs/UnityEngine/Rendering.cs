// Engine stand-in: components that draw or animate; they keep what the code sets, nothing is drawn or played.
using System.Collections.Generic;
using System.Text;

namespace UnityEngine
{
    public class TextMesh : Component
    {
        public string text = "";
    }

    /// <summary>A blank controller placeholder: it holds no states.</summary>
    public class RuntimeAnimatorController : Asset
    {
    }

    /// <summary>
    /// Keeps its parameters. Its controller is a blank placeholder that holds no states, so, as in Unity, a
    /// state asked for is not found and the animator stays in no state.
    /// </summary>
    public class Animator : Behaviour
    {
        private readonly Dictionary<int, int> m_integers = new Dictionary<int, int>();
        private readonly HashSet<int> m_triggers = new HashSet<int>();

        public RuntimeAnimatorController runtimeAnimatorController;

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
            SetInteger(StringToHash(name), value);
        }

        public void SetInteger(int id, int value)
        {
            m_integers[id] = value;
        }

        public void SetTrigger(int id)
        {
            m_triggers.Add(id);
        }

        public void Play(string stateName)
        {
            Play(StringToHash(stateName));
        }

        public void Play(int stateNameHash)
        {
        }

        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex)
        {
            return new AnimatorStateInfo(0);
        }
    }

    public struct AnimatorStateInfo
    {
        private readonly int m_Name;

        internal AnimatorStateInfo(int nameHash)
        {
            m_Name = nameHash;
        }

        /// <summary>The state's time does not run: it stays at its start.</summary>
        public float normalizedTime
        {
            get { return 0f; }
        }

        public bool IsName(string name)
        {
            return m_Name != 0 && Animator.StringToHash(name) == m_Name;
        }
    }
}
