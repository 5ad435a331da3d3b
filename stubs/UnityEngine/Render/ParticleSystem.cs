// Stand-in for Unity's ParticleSystem (Shuriken): it keeps its settings and the particles emitted into it,
// which age and move with the game clock and die when their lifetime runs out. Nothing is drawn and
// no particles are emitted on their own.
using System.Collections.Generic;

namespace UnityEngine {
	public class ParticleSystem : Component {
		public struct Particle {
			public Vector3 position { get; set; }
			public Vector3 velocity { get; set; }
			public float lifetime { get; set; }
			public float startLifetime { get; set; }
			public float size { get; set; }
			public Color32 color { get; set; }
		}

		// Forwards the emission settings to its system, as Unity's module does.
		public struct EmissionModule {
			readonly ParticleSystem m_system;
			internal EmissionModule(ParticleSystem system) { m_system = system; }
			public bool enabled {
				get { return m_system.enableEmission; }
				set { m_system.enableEmission = value; }
			}
		}

		// Forwards the shape settings to its system, as Unity's module does.
		public struct ShapeModule {
			readonly ParticleSystem m_system;
			internal ShapeModule(ParticleSystem system) { m_system = system; }
			public float radius {
				get { return m_system.m_shapeRadius; }
				set { m_system.m_shapeRadius = value; }
			}
		}

		// Unity's defaults for the start values that the game never sets.
		const float StartSpeed = 5f, StartLifetime = 5f;

		List<Particle> m_particles = new List<Particle>();
		float m_stamp;
		float m_shapeRadius = 1f;

		public bool enableEmission { get; set; } = true;
		public float emissionRate { get; set; } = 10f;
		public float startSize { get; set; } = 1f;
		public int maxParticles { get; set; } = 1000;
		public ParticleSystemSimulationSpace simulationSpace { get; set; }
		public EmissionModule emission { get { return new EmissionModule(this); } }
		public ShapeModule shape { get { return new ShapeModule(this); } }

		// The stand-in emits nothing on its own, so there is nothing to start.
		public void Play() {
		}

		public void Clear() {
			m_particles = new List<Particle>();
			m_stamp = Time.time;
		}

		// Restarts the system cleared and runs it t seconds on at once.
		public void Simulate(float t) {
			Clear();
			Advance(t);
		}

		// Emits count particles at the system's origin with the start settings, moving along its forward axis.
		public void Emit(int count) {
			var origin = simulationSpace == ParticleSystemSimulationSpace.World ? transform.position : Vector3.zero;
			var direction = simulationSpace == ParticleSystemSimulationSpace.World ? transform.forward : Vector3.forward;
			for (int i = 0; i < count; i++) Emit(origin, direction * StartSpeed, startSize, StartLifetime, Color.white);
		}

		// Emits one particle with the given values, unless the system is full.
		public void Emit(Vector3 position, Vector3 velocity, float size, float lifetime, Color32 color) {
			Advance(Time.time - m_stamp);
			if (m_particles.Count >= maxParticles) return;
			m_particles.Add(new Particle {
				position = position, velocity = velocity, size = size, lifetime = lifetime, startLifetime = lifetime, color = color
			});
		}

		// Copies the living particles into the array, as many as fit, and returns how many were copied.
		public int GetParticles(Particle[] particles) {
			Advance(Time.time - m_stamp);
			int count = System.Math.Min(particles.Length, m_particles.Count);
			m_particles.CopyTo(0, particles, 0, count);
			return count;
		}

		// Replaces the particles by the first size entries of the array.
		public void SetParticles(Particle[] particles, int size) {
			var list = new List<Particle>();
			for (int i = 0; i < size && i < particles.Length; i++) {
				if (particles[i].lifetime > 0f) list.Add(particles[i]);
			}
			m_particles = list;
			m_stamp = Time.time;
		}

		// Moves and ages the particles by dt seconds and drops the dead ones.
		void Advance(float dt) {
			m_stamp = Time.time;
			if (dt <= 0f) return;
			var list = new List<Particle>();
			foreach (var p in m_particles) {
				var q = p;
				q.lifetime -= dt;
				q.position += q.velocity * dt;
				if (q.lifetime > 0f) list.Add(q);
			}
			m_particles = list;
		}
	}
}
