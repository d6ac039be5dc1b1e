// Stand-in for the Unity engine: audio data holders; AudioSource.Play records the clip played (nothing sounds).
namespace UnityEngine
{
    public class AudioClip : Object
    {
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public float volume = 1f;
        public bool ignoreListenerVolume;
        // for tests: the clip of the last Play()
        public AudioClip lastPlayed;

        /// <summary>
        /// Only records the clip; Unity plays it.
        /// </summary>
        public void Play()
        {
            lastPlayed = clip;
        }
    }

    public static class AudioListener
    {
        public static float volume = 1f;
    }
}
