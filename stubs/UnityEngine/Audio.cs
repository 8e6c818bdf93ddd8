// Stand-in for UnityEngine's AudioClip, AudioSource and Resources.Load: nothing is heard; a source remembers its clip and
// whether it plays (a non-looping clip stops after its length, in real time). Clips are Resources/<path>.* files beside
// the program.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
    public sealed class AudioClip : Object
    {
        public float length { get; internal set; }
    }

    public sealed class AudioSource : Behaviour
    {
        public AudioClip clip;
        public float volume = 1f;
        public bool loop, playOnAwake = true;
        public int priority = 128;
        bool playing, paused;
        float played;

        public bool isPlaying => playing && !paused;

        public void Play() { playing = true; paused = false; played = 0; }
        public void Stop() { playing = paused = false; }
        public void Pause() => paused = playing;
        public void UnPause() => paused = false;
        public void PlayOneShot(AudioClip clip) { }
        public void PlayOneShot(AudioClip clip, float volumeScale) { }

        void OnEnable() { if (playOnAwake && clip != null) Play(); }
        void OnDisable() => Stop();

        void Update()
        {
            if (!isPlaying || loop) return;
            played += Time.unscaledDeltaTime;
            if (clip == null || played >= clip.length) playing = false;
        }
    }

    public static class Resources
    {
        static readonly Dictionary<string, AudioClip> clips = new Dictionary<string, AudioClip>();

        /// <summary>Finds an AudioClip at Resources/path.* beside the running program; anything else is null.</summary>
        public static T Load<T>(string path) where T : Object
        {
            if (typeof(T) != typeof(AudioClip)) return null;
            if (clips.TryGetValue(path, out var found)) return found as T;
            string full = Path.Combine(AppContext.BaseDirectory, "Resources", path);
            string dir = Path.GetDirectoryName(full);
            if (!Directory.Exists(dir)) return null;
            foreach (string file in Directory.GetFiles(dir, Path.GetFileName(full) + ".*"))
            {
                var clip = new AudioClip { name = Path.GetFileNameWithoutExtension(file), length = WavSeconds(file) };
                clips[path] = clip;
                return clip as T;
            }
            return null;
        }

        // A canonical WAV: byte rate at offset 28, samples after a 44-byte header; other files count as 1 s.
        static float WavSeconds(string file)
        {
            byte[] b = File.ReadAllBytes(file);
            int rate = b.Length >= 44 ? BitConverter.ToInt32(b, 28) : 0;
            return rate > 0 ? (b.Length - 44) / (float)rate : 1f;
        }
    }
}
