// Stand-in for the Unity engine (UnityEngine): legacy particles (ParticleEmitter, ParticleAnimator, Particle), data only (nothing is emitted over time); see README.
namespace UnityEngine
{
    /// <summary>One particle of a ParticleEmitter.</summary>
    public struct Particle
    {
        public Vector3 position { get; set; }
        public Vector3 velocity { get; set; }
        public float energy { get; set; }
        public float size { get; set; }
        public Color color { get; set; }
    }

    /// <summary>A legacy particle emitter: its settings and particles are kept; only Emit() adds particles.</summary>
    public class ParticleEmitter : Component
    {
        Particle[] current = new Particle[0];

        public bool emit { get; set; } = true;
        public float minEmission { get; set; } = 50.0f;
        public float maxEmission { get; set; } = 50.0f;
        public float minSize { get; set; } = 0.1f;
        public float maxSize { get; set; } = 0.1f;
        public float minEnergy { get; set; } = 3.0f;
        public float maxEnergy { get; set; } = 3.0f;
        public Vector3 localVelocity { get; set; }
        public Vector3 worldVelocity { get; set; }

        /// <summary>A copy of the live particles; setting replaces them.</summary>
        public Particle[] particles
        {
            get { return (Particle[])current.Clone(); }
            set { current = value == null ? new Particle[0] : (Particle[])value.Clone(); }
        }

        public int particleCount { get { return current.Length; } }

        public void ClearParticles() { current = new Particle[0]; }

        /// <summary>Adds the mean emission count of particles at the emitter, with the mean size and energy.</summary>
        public void Emit()
        {
            int count = Mathf.RoundToInt((minEmission + maxEmission) * 0.5f);
            int start = current.Length;
            System.Array.Resize(ref current, start + (count > 0 ? count : 0));
            for (int i = start; i < current.Length; i++)
            {
                Particle p = new Particle();
                p.position = transform.position;
                p.velocity = worldVelocity + transform.rotation * localVelocity;
                p.energy = (minEnergy + maxEnergy) * 0.5f;
                p.size = (minSize + maxSize) * 0.5f;
                p.color = Color.white;
                current[i] = p;
            }
        }

        /// <summary>Ages the live particles by the time: they move with their velocity and die when out of energy.</summary>
        public void Simulate(float seconds)
        {
            System.Collections.Generic.List<Particle> alive = new System.Collections.Generic.List<Particle>();
            foreach (Particle p in current)
            {
                Particle q = p;
                q.energy -= seconds;
                q.position += q.velocity * seconds;
                if (q.energy > 0.0f)
                {
                    alive.Add(q);
                }
            }
            current = alive.ToArray();
        }
    }

    /// <summary>Animates a ParticleEmitter's particles; autodestruct is kept.</summary>
    public class ParticleAnimator : Component
    {
        public bool autodestruct { get; set; }
    }
}
