// Stand-in for the Unity engine (not the engine): sounds are not played; a line names the clip that starts or stops.
using System;

namespace UnityEngine
{
    /// <summary>A blank placeholder with a name.</summary>
    public class AudioClip : Object
    {
        public AudioClip(string name) { this.name = name; }
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public float volume = 1, pitch = 1;
        public bool loop;
        /// <summary>A blank clip has no length, so only a looping sound goes on playing.</summary>
        bool playing;

        public void Play()
        {
            Console.WriteLine($"[audio] {clip?.name} plays");
            playing = loop;
        }

        public void Stop()
        {
            if (!playing) return;
            playing = false;
            Console.WriteLine($"[audio] {clip?.name} stops");
        }

        void OnDisable() => Stop();
    }
}

namespace UnityEngine.Audio
{
    public class AudioMixer : Object { }
}
