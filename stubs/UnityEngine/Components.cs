// Stands in for the Unity engine: physics rays, a navigation agent without a navigation mesh, animators, audio and particles.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine {
	public struct Ray {
		public Vector3 origin, direction;
		public Ray(Vector3 origin, Vector3 direction) { this.origin = origin; this.direction = direction.normalized; }
	}
	public struct RaycastHit {
		public Vector3 point;
		public float distance;
		public Collider collider;
	}
	public class Collider : Component { public bool enabled = true; }
	public class SphereCollider : Collider {
		public float radius = 0.5f;
		public Vector3 center;
	}
	public static class Physics {
		/// <summary>The nearest sphere collider that the ray crosses.</summary>
		public static bool Raycast(Ray ray, out RaycastHit hit) {
			hit = default;
			bool found = false;
			foreach (var s in Host.objects.Where(o => o.activeInHierarchy).SelectMany(o => o.GetComponents<SphereCollider>()).Where(s => s.enabled)) {
				var c = s.transform.TransformPoint(s.center);
				var sc = s.transform.localScale;
				float r = s.radius * Math.Max(Math.Abs(sc.x), Math.Max(Math.Abs(sc.y), Math.Abs(sc.z)));
				float along = Vector3.Dot(c - ray.origin, ray.direction);
				float d2 = (c - ray.origin).sqrMagnitude - along * along;
				if (d2 > r * r) continue;
				float t = along - (float)Math.Sqrt(r * r - d2);
				if (t < 0) t = along + (float)Math.Sqrt(r * r - d2);
				if (t < 0 || (found && t >= hit.distance)) continue;
				hit = new RaycastHit { point = ray.origin + ray.direction * t, distance = t, collider = s };
				found = true;
			}
			return found;
		}
	}

	/// <summary>There is no navigation mesh: the agent walks straight toward its destination at its speed.</summary>
	public class NavMeshAgent : Behaviour {
		public float speed = 3.5f;
		Vector3? target;
		bool stopped;
		public Vector3 velocity { get; set; }
		public Vector3 destination { get => target ?? transform.position; set => target = value; }
		public bool SetDestination(Vector3 p) { target = p; return true; }
		public bool Warp(Vector3 p) { transform.position = p; target = null; velocity = Vector3.zero; return true; }
		public void Stop() { stopped = true; velocity = Vector3.zero; }
		public void Resume() { stopped = false; }
		void LateUpdate() {
			velocity = Vector3.zero;
			if (stopped || target == null || speed <= 0) return;
			var to = target.Value - transform.position;
			if (to.magnitude < 1e-4f) return;
			float step = Math.Min(speed * Time.deltaTime, to.magnitude);
			velocity = to.normalized * speed;
			transform.position += to.normalized * step;
			if (Math.Abs(to.x) + Math.Abs(to.z) > 1e-4f) transform.rotation = Quaternion.LookRotation(new Vector3(to.x, 0, to.z));
		}
	}

	public class RuntimeAnimatorController : Object { }
	/// <summary>Keeps its parameters and the state last played; there are no clips to run.</summary>
	public class Animator : Behaviour {
		public float speed = 1;
		public RuntimeAnimatorController runtimeAnimatorController;
		public readonly Dictionary<string, object> parameters = new Dictionary<string, object>();
		public string state = "";
		public float stateStartTime;
		public void SetBool(string name, bool value) => parameters[name] = value;
		public bool GetBool(string name) => parameters.TryGetValue(name, out var v) && v is bool b && b;
		public void SetTrigger(string name) => parameters[name] = "trigger";
		public void Play(string stateName, int layer = -1, float normalizedTime = 0) { state = stateName; stateStartTime = Time.time; }
		/// <summary>A hash of 0 replays the current state.</summary>
		public void Play(int stateNameHash, int layer, float normalizedTime) { stateStartTime = Time.time; }
	}

	public class AudioClip : Object {
		public float length { get; private set; }
		public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream) =>
			new AudioClip { name = name, length = (float)lengthSamples / frequency };
	}
	public class AudioSource : Behaviour {
		public AudioClip clip;
		public bool loop;
		float playedAt = float.NaN;
		public void Play() { playedAt = Time.time; }
		public bool isPlaying => clip != null && !float.IsNaN(playedAt) && (loop || Time.time - playedAt < clip.length);
	}
	public static class AudioListener { public static float volume = 1; }

	public class ParticleSystem : Component { public bool enableEmission; }
}
