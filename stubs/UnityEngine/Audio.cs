// Stand-in for the Unity engine (not Unity's code): audio sources and clips; the sound device's stand-in prints what would sound.
using System.Globalization;

namespace UnityEngine
{
    /// <summary>A sound's placeholder: a name and, optionally, a length in seconds (0 = unknown).</summary>
    public class AudioClip : Object
    {
        public float length;

        public AudioClip() { }
    }

    /// <summary>
    /// Plays clips by printing "[audio] play &lt;clip&gt; (volume V)" when they would be heard (volume
    /// above 0, not muted) and "[audio] stop &lt;clip&gt;" when a playing source is stopped. A clip
    /// with a known length and no loop stops playing when its time (unscaled) is over.
    /// </summary>
    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public float volume = 1f;
        public float pitch = 1f;
        public bool loop;
        public bool mute;
        public bool playOnAwake = true;

        bool playing, paused;
        float played;

        public bool isPlaying { get { return playing && !paused; } }
        public float time { get { return played; } }

        public void Play()
        {
            if (clip == null) return;
            playing = true;
            paused = false;
            played = 0f;
            if (volume > 0f && !mute) Print("play", clip, volume);
        }

        public void Stop()
        {
            bool was = playing;
            playing = false;
            paused = false;
            played = 0f;
            if (was && clip != null) System.Console.WriteLine("[audio] stop " + clip.name);
        }

        public void Pause()
        {
            if (playing) paused = true;
        }

        public void UnPause() { paused = false; }

        public void PlayOneShot(AudioClip clip) { PlayOneShot(clip, 1f); }

        public void PlayOneShot(AudioClip clip, float volumeScale)
        {
            if (clip == null) return;
            float v = volume * volumeScale;
            if (v > 0f && !mute) Print("play", clip, v);
        }

        static void Print(string what, AudioClip clip, float v)
        {
            System.Console.WriteLine("[audio] " + what + " " + clip.name + " (volume " + v.ToString("0.##", CultureInfo.InvariantCulture) + ")");
        }

        void OnEnable()
        {
            if (playOnAwake && clip != null && !playing) Play();
        }

        void OnDisable()
        {
            playing = false;
            paused = false;
        }

        void Update()
        {
            if (!playing || paused) return;
            played += Time.unscaledDeltaTime;
            if (!loop && clip != null && clip.length > 0f && played >= clip.length)
            {
                playing = false;
                played = 0f;
            }
        }
    }
}
