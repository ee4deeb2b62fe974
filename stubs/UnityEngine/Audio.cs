// Stand-in for the Unity engine (not a rebuild): audio sources, clips and the mixer as plain data; no sound.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class AudioClip : Object
    {
        public float length; // seconds; the host sets it (Unity's is read-only)
    }

    // A source plays its clip on the unscaled clock: a clip that is not looped stops after its length.
    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public float volume = 1f, pitch = 1f;
        public bool loop;
        bool running, paused;
        float startedAt, position;

        float Elapsed { get { return position + (running ? (Time.realtimeSinceStartup - startedAt) * Math.Abs(pitch) : 0); } }
        public bool isPlaying { get { return running && clip != null && (loop || Elapsed < clip.length); } }

        public void Play() { position = 0; paused = false; running = true; startedAt = Time.realtimeSinceStartup; }
        public void Stop() { position = 0; paused = running = false; }
        public void Pause() { if (!running) return; position = Elapsed; running = false; paused = true; }
        public void UnPause() { if (!paused) return; paused = false; running = true; startedAt = Time.realtimeSinceStartup; }
    }
}

namespace UnityEngine.Audio
{
    public class AudioMixerSnapshot : Object
    {
        public AudioMixer audioMixer { get; internal set; }
        public void TransitionTo(float timeToReach) { audioMixer.activeSnapshot = this; }
    }

    // Exposed parameters are kept in a dictionary; snapshots are made on first lookup by name.
    public class AudioMixer : Object
    {
        readonly Dictionary<string, float> values = new Dictionary<string, float>();
        readonly Dictionary<string, AudioMixerSnapshot> snapshots = new Dictionary<string, AudioMixerSnapshot>();
        public AudioMixerSnapshot activeSnapshot; // stand-in's own: the snapshot last transitioned to

        public bool SetFloat(string name, float value) { values[name] = value; return true; }
        public AudioMixerSnapshot FindSnapshot(string name)
        {
            if (!snapshots.TryGetValue(name, out var s)) snapshots[name] = s = new AudioMixerSnapshot { name = name, audioMixer = this };
            return s;
        }
    }
}
