// Stand-in of the Unity engine (UnityEngine) for building and running the game on .NET: audio that keeps its
// values and makes no sound. A source plays from Play until Stop or Pause, or, unless it loops, until its
// clip's length has passed in game time (blank clips have length 0).
namespace UnityEngine
{
    public class AudioClip : Object
    {
        public float length { get; private set; }
    }

    public class AudioSource : Behaviour
    {
        bool playing;
        float start;
        public AudioClip clip { get; set; }
        public float volume { get; set; } = 1f;
        public bool loop { get; set; }
        public bool mute { get; set; }
        public bool playOnAwake { get; set; } = true;
        public bool isPlaying
        {
            get { return playing && clip != null && (loop || Time.time - start <= clip.length); }
        }
        public void Play() { playing = clip != null; start = Time.time; }
        public void Stop() { playing = false; }
        public void Pause() { playing = false; }
    }
}
