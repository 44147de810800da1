// Stand-in for UnityEngine.AudioSource: the clip and mute the scripts set; Play/Stop/PlayOneShot keep
// what is sounding (nothing is heard).
namespace UnityEngine
{
    public class AudioSource : Behaviour
    {
        internal bool m_playing;
        internal AudioClip m_lastOneShot;

        public AudioClip clip { get; set; }
        public bool mute { get; set; }

        public void Play() { m_playing = clip != null; }
        public void Stop() { m_playing = false; }
        public void PlayOneShot(AudioClip clip) { m_lastOneShot = clip; }
    }
}
