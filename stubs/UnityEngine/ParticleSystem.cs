// Engine stand-in: ParticleSystem. It emits nothing; it only knows whether it was told to play.
namespace UnityEngine
{
    public class ParticleSystem : Component
    {
        private float m_Duration = 5f;

        [System.NonSerialized]
        private bool m_playing;

        /// <summary>The old name of main.duration.</summary>
        public float duration
        {
            get { return m_Duration; }
        }

        public bool isPlaying
        {
            get { return m_playing; }
        }

        public void Play()
        {
            m_playing = true;
        }

        public void Stop()
        {
            m_playing = false;
        }

        /// <summary>There are no particles to remove.</summary>
        public void Clear()
        {
        }
    }
}
