// Stand-in for the engine (see README.md): audio clips with a length, and sources whose playing state
// is kept; nothing is heard.
namespace UnityEngine
{
    public class AudioClip : Object
    {
        public float length { get; private set; }

        public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream)
        {
            return new AudioClip { name = name, length = (float)lengthSamples / frequency };
        }
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public float volume = 1f;
        public float pitch = 1f;
        public bool loop;
        bool playing;
        float startTime;

        public bool isPlaying
        {
            get { return playing && clip != null && (loop || Time.time - startTime < clip.length / Mathf.Max(0.01f, Mathf.Abs(pitch))); }
        }

        public float time
        {
            // Unlike Unity, where time is the playback position and advances faster at a higher
            // pitch, this value ignores pitch.
            get { return playing && clip != null ? (Time.time - startTime) % Mathf.Max(0.01f, clip.length) : 0f; }
        }

        public void Play()
        {
            playing = true;
            startTime = Time.time;
        }

        public void Stop()
        {
            playing = false;
        }
    }
}
