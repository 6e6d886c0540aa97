// Engine stand-in: audio. Clips are blank placeholders and no sound plays.
namespace UnityEngine
{
    public class AudioClip : Asset
    {
        public float length
        {
            get { return 0f; }
        }
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;

        public void Play()
        {
        }

        public void Stop()
        {
        }
    }
}
