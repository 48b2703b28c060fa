// Stand-in for the Unity engine (not Unity's code): physics, rendering, effect, audio and GUI element components.
// They hold state only (what a script set, what was played), except for the few simple rules written below.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public static class Physics
	{
		// Each live object with a Collider is a sphere of radius 1 around its position. The hit is the
		// nearest sphere the ray enters within maxDistance; a ray starting inside a sphere does not hit it.
		public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance)
		{
			hitInfo = new RaycastHit();
			Vector3 d = direction.normalized;
			if (d.sqrMagnitude == 0)
				return false;
			float best = float.PositiveInfinity;
			foreach (GameObject go in Host.Live()) {
				Collider c = go.GetComponent(typeof(Collider)) as Collider;
				if (c == null)
					continue;
				Vector3 oc = origin - go.transform.position;
				float outside = oc.sqrMagnitude - 1;
				if (outside <= 0)
					continue;
				float b = Vector3.Dot(oc, d);
				float disc = b * b - outside;
				if (disc < 0)
					continue;
				float t = -b - Mathf.Sqrt(disc);
				if (t >= 0 && t <= maxDistance && t < best) {
					best = t;
					hitInfo.collider = c;
				}
			}
			return hitInfo.collider != null;
		}
	}

	public struct RaycastHit
	{
		public Collider collider;
	}

	public class Collision
	{
		public GameObject gameObject;

		public Collision(GameObject gameObject)
		{
			this.gameObject = gameObject;
		}
	}

	public class Rigidbody : Component
	{
		public Vector3 velocity;
		public bool useGravity = true;
	}

	public class Collider : Component
	{
	}

	public class BoxCollider : Collider
	{
	}

	public enum CollisionFlags
	{
		None = 0,
		CollidedBelow = 4
	}

	public class CharacterController : Collider
	{
		// Moves the transform by motion; the ground is y = 0, and touching it gives CollidedBelow.
		public CollisionFlags Move(Vector3 motion)
		{
			Vector3 p = transform.position + motion;
			CollisionFlags flags = CollisionFlags.None;
			if (p.y <= 0) {
				p.y = 0;
				flags = CollisionFlags.CollidedBelow;
			}
			transform.position = p;
			return flags;
		}
	}

	public class Renderer : Component
	{
		public bool enabled = true;
	}

	public class MeshFilter : Component
	{
		public Mesh sharedMesh;
	}

	public class Mesh : Object
	{
		public Vector3[] vertices = new Vector3[0];
	}

	public class Camera : Behaviour
	{
		public float[] layerCullDistances = new float[32];
	}

	public class Light : Behaviour
	{
		public float intensity = 1;
	}

	public enum WrapMode
	{
		Default = 0,
		Once = 1,
		Loop = 2
	}

	public enum PlayMode
	{
		StopSameLayer = 0,
		StopAll = 4
	}

	public class Animation : Behaviour
	{
		public WrapMode wrapMode;
		public string lastPlayed { get; private set; }
		public bool isPlaying { get; private set; }

		public bool Play(string animation)
		{
			return Play(animation, PlayMode.StopSameLayer);
		}

		public bool Play(string animation, PlayMode mode)
		{
			lastPlayed = animation;
			isPlaying = true;
			return true;
		}
	}

	public struct Particle
	{
		public float energy;
		public Vector3 velocity;
		public float size;
	}

	public class ParticleEmitter : Component
	{
		public bool emit;
		public float maxEmission;
		public float maxEnergy;
		Particle[] live = new Particle[0]; // replaced, never changed in place, so a copied emitter shares nothing

		public Particle[] particles
		{
			get { return (Particle[])live.Clone(); }
			set { live = (Particle[])value.Clone(); }
		}

		public int particleCount { get { return live.Length; } }

		// One step: while emitting, adds maxEmission * dt new particles (at least 1, at most maxEmission) with
		// maxEnergy, size 1, moving along the emitter's forward; then every particle loses dt energy and the
		// spent ones go. Nothing happens when dt is 0 (time paused).
		internal void Simulate(float dt)
		{
			if (dt <= 0)
				return;
			List<Particle> next = new List<Particle>(live);
			if (emit) {
				int n = Math.Min(Math.Max(1, (int)Math.Round(maxEmission * dt)), (int)maxEmission);
				for (int i = 0; i < n; i++)
					next.Add(new Particle { energy = maxEnergy, velocity = transform.forward, size = 1 });
			}
			for (int i = 0; i < next.Count; i++) {
				Particle p = next[i];
				p.energy -= dt;
				next[i] = p;
			}
			next.RemoveAll(p => p.energy <= 0);
			live = next.ToArray();
		}
	}

	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public float pitch = 1;
		public bool isPlaying { get; private set; }
		public AudioClip lastOneShot { get; private set; }

		public void Play()
		{
			isPlaying = true;
		}

		public void Stop()
		{
			isPlaying = false;
		}

		public void PlayOneShot(AudioClip clip)
		{
			lastOneShot = clip;
		}
	}

	public class AudioClip : Object
	{
	}

	public class AudioListener : Behaviour
	{
		public static float volume { get; set; } = 1;
	}

	public class GUIElement : Behaviour
	{
	}

	public class GUIText : GUIElement
	{
		public string text = "";
	}

	public class GUITexture : GUIElement
	{
	}

	public class Texture : Object
	{
	}

	public class Texture2D : Texture
	{
	}
}
