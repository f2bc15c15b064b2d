// Stand-in for Unity's UnityEngine.AudioSource, AudioClip and AudioListener (engine stub; silent, not Unity's code).
using System;
using System.Collections.Generic;
using UnityEngine.Audio;

namespace UnityEngine
{
    public class AudioClip : Object
    {
        public int samples { get; private set; }
        public int channels { get; private set; }
        public int frequency { get; private set; }
        public float length => frequency > 0 ? (float)samples / frequency : 0f;
        public bool loadInBackground => false;

        public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream) =>
            new AudioClip { name = name, samples = lengthSamples, channels = channels, frequency = frequency };
    }

    public class AudioListener : Behaviour
    {
        public static float volume = 1f;
        /// <summary>
        /// AudioSource in this stub never checks this flag, so playback times keep advancing, while
        /// in Unity setting it pauses audio.
        /// </summary>
        public static bool pause;
    }

    // Plays its clip silently; stops when the clip's length has passed (unscaled time times pitch), unless it loops.
    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public AudioMixerGroup outputAudioMixerGroup;
        public float volume = 1f;
        public float pitch = 1f;
        public bool loop;
        public bool mute;
        // Stand-in default: off (scenes turn it on where wanted).
        public bool playOnAwake;
        public float spatialBlend;
        public int priority = 128;

        [NonSerialized] bool m_Playing, m_Paused, m_WasLive;
        [NonSerialized] float m_Time;
        [NonSerialized] List<float> m_OneShots;

        public float time { get { return m_Time; } set { m_Time = value; } }
        public bool isPlaying => (m_Playing && !m_Paused) || (m_OneShots != null && m_OneShots.Count > 0);

        bool Live => this != null && isActiveAndEnabled;

        public void Play()
        {
            if (!Live || clip == null) return;
            m_Playing = true; m_Paused = false; m_Time = 0f; m_WasLive = true;
        }
        /// <summary>
        /// The delay is ignored and play starts at once, while Unity delays the start.
        /// </summary>
        public void Play(ulong delay) => Play();
        /// <summary>
        /// volumeScale is ignored, and only the clip's length is kept, to time isPlaying.
        /// </summary>
        public void PlayOneShot(AudioClip clip, float volumeScale = 1f)
        {
            if (!Live || clip == null) return;
            (m_OneShots ?? (m_OneShots = new List<float>())).Add(clip.length);
        }
        public void Stop() { m_Playing = false; m_Paused = false; m_Time = 0f; m_OneShots?.Clear(); }
        public void Pause() { if (m_Playing) m_Paused = true; }
        public void UnPause() { m_Paused = false; }

        void Advance()
        {
            if (!Live) { if (m_WasLive) Stop(); m_WasLive = false; return; }
            if (!m_WasLive) { m_WasLive = true; if (playOnAwake && !m_Playing) Play(); }
            float dt = Time.unscaledDeltaTime * Mathf.Abs(pitch);
            if (m_OneShots != null)
                for (int i = m_OneShots.Count - 1; i >= 0; i--) if ((m_OneShots[i] -= dt) <= 0f) m_OneShots.RemoveAt(i);
            if (!m_Playing || m_Paused) return;
            if (clip == null) { m_Playing = false; return; }
            m_Time += dt;
            float len = clip.length;
            if (m_Time < len) return;
            if (loop && len > 0f) m_Time %= len;
            else { m_Playing = false; m_Time = 0f; }
        }

        internal static void Tick()
        {
            foreach (var s in new List<AudioSource>(Engine.AllIncludingInactive<AudioSource>())) s.Advance();
        }
    }
}
