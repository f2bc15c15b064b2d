// Stand-in for Unity's UnityEngine.ParticleSystem (engine stub; not Unity's code). No particles are simulated:
// a system plays for main.duration (looping if main.loop), then stops; deactivating its object stops it.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class ParticleSystem : Component
    {
        // Stand-in defaults: loop and playOnAwake are off (scenes turn them on where wanted).
        [SerializeField] float m_Duration = 5f;
        [SerializeField] bool m_Loop;
        [SerializeField] bool m_PlayOnAwake;
        [SerializeField] float m_SimulationSpeed = 1f;
        [SerializeField] Color m_StartColor = Color.white;

        [NonSerialized] bool m_Playing, m_Paused, m_WasActive;
        [NonSerialized] float m_Time;

        public struct MainModule
        {
            readonly ParticleSystem ps;
            internal MainModule(ParticleSystem p) { ps = p; }
            public float duration { get { return ps.m_Duration; } set { ps.m_Duration = value; } }
            public bool loop { get { return ps.m_Loop; } set { ps.m_Loop = value; } }
            public bool playOnAwake { get { return ps.m_PlayOnAwake; } set { ps.m_PlayOnAwake = value; } }
            public float simulationSpeed { get { return ps.m_SimulationSpeed; } set { ps.m_SimulationSpeed = value; } }
            public Color startColor { get { return ps.m_StartColor; } set { ps.m_StartColor = value; } }
        }

        public MainModule main => new MainModule(this);
        public float duration => m_Duration;
        public float time { get { return m_Time; } set { m_Time = value; } }
        public bool isPlaying => m_Playing && !m_Paused;
        public bool isPaused => m_Playing && m_Paused;
        public bool isStopped => !m_Playing;
        public bool isEmitting => isPlaying;
        /// <summary>
        /// This ignores withChildren and is false as soon as the system stops, unlike Unity, where
        /// a stopped system stays alive until its particles die.
        /// </summary>
        public bool IsAlive(bool withChildren = true) => m_Playing;

        IEnumerable<ParticleSystem> Family(bool withChildren) =>
            withChildren ? (IEnumerable<ParticleSystem>)GetComponentsInChildren<ParticleSystem>(true) : new[] { this };

        public void Play(bool withChildren = true)
        {
            foreach (var p in Family(withChildren))
            {
                if (!p.gameObject.activeInHierarchy) continue;
                if (!p.m_Playing) p.m_Time = 0f;
                p.m_Playing = true; p.m_Paused = false; p.m_WasActive = true;
            }
        }
        public void Pause(bool withChildren = true) { foreach (var p in Family(withChildren)) if (p.m_Playing) p.m_Paused = true; }
        public void Stop(bool withChildren = true) { foreach (var p in Family(withChildren)) { p.m_Playing = false; p.m_Paused = false; } }
        /// <summary>
        /// This body is empty, while Unity removes the system's live particles.
        /// </summary>
        public void Clear(bool withChildren = true) { }
        /// <summary>
        /// This only moves the timer, while Unity simulates particles for that time and then pauses
        /// the system.
        /// </summary>
        public void Simulate(float t, bool withChildren = true, bool restart = true) { foreach (var p in Family(withChildren)) p.m_Time = restart ? t : p.m_Time + t; }

        void Advance()
        {
            if (this == null) return;
            if (!gameObject.activeInHierarchy) { m_Playing = m_Paused = m_WasActive = false; m_Time = 0f; return; }
            if (!m_WasActive) { m_WasActive = true; if (m_PlayOnAwake && !m_Playing) { m_Playing = true; m_Time = 0f; } }
            if (!m_Playing || m_Paused) return;
            m_Time += Time.deltaTime * m_SimulationSpeed;
            if (m_Time < m_Duration) return;
            if (m_Loop && m_Duration > 0f) m_Time %= m_Duration;
            else { m_Playing = false; m_Time = 0f; }
        }

        internal static void Tick()
        {
            foreach (var p in new List<ParticleSystem>(Engine.AllIncludingInactive<ParticleSystem>())) p.Advance();
        }
    }
}
