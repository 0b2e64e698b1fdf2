// Stand-in for Unity's audio, not Unity itself: clips have a length and sources keep time, but nothing is heard.
namespace UnityEngine
{
    public class AudioClip : Object
    {
        public float length { get; private set; }

        // Makes a silent clip of _lengthSamples / _frequency seconds.
        public static AudioClip Create(string _name, int _lengthSamples, int _channels, int _frequency, bool _stream)
            => new AudioClip { name = _name, length = (float)_lengthSamples / _frequency };
    }

    public class AudioSource : Component
    {
        public AudioClip clip;
        public float volume = 1;
        public bool loop;
        public float spatialBlend;
        bool playing;
        float startTime;

        // A clip that doesn't loop stops playing once its length has passed.
        public bool isPlaying => playing && (loop || Time.time - startTime < clip.length);

        public void Play()
        {
            playing = true;
            startTime = Time.time;
        }

        public void Stop() => playing = false;
    }
}
