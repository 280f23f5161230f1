// Stand-in for UnityEngine.ParticleSystem and its curve/gradient values: plain holders, no particles.
using System.Collections.Generic;

namespace UnityEngine
{
    public sealed class ParticleSystem : Component
    {
        internal bool m_colorEnabled, m_sizeEnabled, m_forceEnabled;
        internal MinMaxGradient m_color;
        internal MinMaxCurve m_size, m_forceX, m_forceY, m_forceZ;

        public bool isPlaying { get; private set; }
        public float startDelay { get; set; }
        public float startLifetime { get; set; } = 5f;
        public float startSpeed { get; set; } = 5f;
        public float startSize { get; set; } = 1f;
        public int maxParticles { get; set; } = 1000;

        /// <summary>
        /// withChildren is ignored here, so child systems are neither played nor stopped, unlike
        /// Unity. isPlaying also stays true until Stop, while Unity turns it off once a non-looping
        /// system has finished.
        /// </summary>
        public void Play(bool withChildren = true) => isPlaying = true;
        public void Stop(bool withChildren = true) => isPlaying = false;

        // modules are handles: setting a copy's values changes this system
        public ColorOverLifetimeModule colorOverLifetime => new ColorOverLifetimeModule { m_ps = this };
        public SizeOverLifetimeModule sizeOverLifetime => new SizeOverLifetimeModule { m_ps = this };
        public ForceOverLifetimeModule forceOverLifetime => new ForceOverLifetimeModule { m_ps = this };

        public struct ColorOverLifetimeModule
        {
            internal ParticleSystem m_ps;
            public bool enabled { get => m_ps.m_colorEnabled; set => m_ps.m_colorEnabled = value; }
            public MinMaxGradient color { get => m_ps.m_color; set => m_ps.m_color = value; }
        }

        public struct SizeOverLifetimeModule
        {
            internal ParticleSystem m_ps;
            public bool enabled { get => m_ps.m_sizeEnabled; set => m_ps.m_sizeEnabled = value; }
            public MinMaxCurve size { get => m_ps.m_size; set => m_ps.m_size = value; }
        }

        public struct ForceOverLifetimeModule
        {
            internal ParticleSystem m_ps;
            public bool enabled { get => m_ps.m_forceEnabled; set => m_ps.m_forceEnabled = value; }
            public MinMaxCurve x { get => m_ps.m_forceX; set => m_ps.m_forceX = value; }
            public MinMaxCurve y { get => m_ps.m_forceY; set => m_ps.m_forceY = value; }
            public MinMaxCurve z { get => m_ps.m_forceZ; set => m_ps.m_forceZ = value; }
        }

        public struct MinMaxCurve
        {
            public float constant, curveMultiplier;
            public AnimationCurve curve;
            public MinMaxCurve(float constant) { this.constant = constant; curveMultiplier = 0f; curve = null; }
            public MinMaxCurve(float multiplier, AnimationCurve curve) { constant = 0f; curveMultiplier = multiplier; this.curve = curve; }
            public static implicit operator MinMaxCurve(float constant) => new MinMaxCurve(constant);
        }

        public struct MinMaxGradient
        {
            public Color color;
            public Gradient gradient;
            public MinMaxGradient(Color color) { this.color = color; gradient = null; }
            public MinMaxGradient(Gradient gradient) { color = Color.white; this.gradient = gradient; }
        }
    }

    public struct GradientAlphaKey
    {
        public float alpha, time;
        public GradientAlphaKey(float alpha, float time) { this.alpha = alpha; this.time = time; }
    }

    public class Gradient
    {
        public GradientAlphaKey[] alphaKeys { get; set; } = new GradientAlphaKey[0];
    }

    public struct Keyframe
    {
        public float time, value;
        public Keyframe(float time, float value) { this.time = time; this.value = value; }
    }

    public class AnimationCurve
    {
        readonly List<Keyframe> m_keys = new List<Keyframe>();

        public Keyframe[] keys
        {
            get => m_keys.ToArray();
            set { m_keys.Clear(); foreach (var k in value) AddKey(k.time, k.value); }
        }
        public int length => m_keys.Count;

        // keys stay ordered by time; returns the new key's index
        public int AddKey(float time, float value)
        {
            int i = m_keys.FindIndex(k => k.time >= time);
            if (i >= 0 && m_keys[i].time == time) return -1;
            if (i < 0) i = m_keys.Count;
            m_keys.Insert(i, new Keyframe(time, value));
            return i;
        }
    }
}
