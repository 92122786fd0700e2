// Stand-in for the Unity engine (not Unity's code): audio sources and clips; the sound device's stand-in prints what would sound.
using System.Globalization;

namespace UnityEngine
{
    /// <summary>A sound's placeholder: a name.</summary>
    public class AudioClip : Object
    {
        public AudioClip() { }
    }

    /// <summary>
    /// Plays clips by printing "[audio] play &lt;clip&gt; (volume V)" when they would be heard (volume
    /// above 0) and "[audio] stop &lt;clip&gt;" when a playing source is stopped.
    /// </summary>
    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public float volume = 1f;
        public bool loop;

        bool playing;

        public void Play()
        {
            if (clip == null) return;
            playing = true;
            if (volume > 0f) Print("play", clip, volume);
        }

        public void Stop()
        {
            bool was = playing;
            playing = false;
            if (was && clip != null) System.Console.WriteLine("[audio] stop " + clip.name);
        }

        public void PlayOneShot(AudioClip clip) { PlayOneShot(clip, 1f); }

        public void PlayOneShot(AudioClip clip, float volumeScale)
        {
            if (clip == null) return;
            float v = volume * volumeScale;
            if (v > 0f) Print("play", clip, v);
        }

        static void Print(string what, AudioClip clip, float v)
        {
            System.Console.WriteLine("[audio] " + what + " " + clip.name + " (volume " + v.ToString("0.##", CultureInfo.InvariantCulture) + ")");
        }

        void OnEnable()
        {
            if (clip != null && !playing) Play();
        }

        void OnDisable()
        {
            playing = false;
        }
    }
}
