// Engine stand-in: components that draw or animate; nothing is drawn or played.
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
    /// Its controller is a blank placeholder that holds no states or parameters, so, as in Unity, a state asked
    /// for is not found, a parameter set is not kept and the animator stays in no state.
    /// </summary>
    public class Animator : Behaviour
    {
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
        }

        public void SetInteger(int id, int value)
        {
        }

        public void SetTrigger(int id)
        {
        }

        public void Play(string stateName)
        {
        }

        public void Play(int stateNameHash)
        {
        }

        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex)
        {
            return new AnimatorStateInfo();
        }
    }

    /// <summary>No state: its time stays at its start and it has no name.</summary>
    public struct AnimatorStateInfo
    {
        public float normalizedTime
        {
            get { return 0f; }
        }

        public bool IsName(string name)
        {
            return false;
        }
    }
}
