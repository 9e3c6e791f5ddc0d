// Stand-in for Unity's physics: every collider is an axis-aligned box around its transform,
// rays and sphere casts test those boxes, bodies move by their velocity with no gravity, and
// overlapping pairs get trigger and collision messages. Not Unity's code.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public enum ForceMode { Force, Impulse, Acceleration }

	public class Collider : Component
	{
		public bool enabled = true;
		public bool isTrigger;
		public Vector3 size = new Vector3(1, 1, 1);

		// Distance along a ray to this box grown by pad; negative when the box holds the origin,
		// NaN when the ray misses.
		internal float Cast(Vector3 origin, Vector3 direction, float pad, out Vector3 normal)
		{
			Vector3 c = transform.position;
			float near = float.NegativeInfinity, far = float.PositiveInfinity;
			normal = -direction;
			for (int i = 0; i < 3; i++)
			{
				float o = origin[i] - c[i], d = direction[i], h = size[i] / 2 + pad;
				if (Math.Abs(d) < 1e-9f)
				{
					if (Math.Abs(o) > h) return float.NaN;
					continue;
				}
				float t1 = (-h - o) / d, t2 = (h - o) / d;
				if (t1 > t2) (t1, t2) = (t2, t1);
				if (t1 > near)
				{
					near = t1;
					normal = Vector3.zero;
					normal[i] = -Math.Sign(d);
				}
				far = Math.Min(far, t2);
			}
			return near <= far && far >= 0 ? near : float.NaN;
		}

		internal bool Overlaps(Collider other)
		{
			Vector3 a = transform.position, b = other.transform.position;
			for (int i = 0; i < 3; i++)
				if (Math.Abs(a[i] - b[i]) >= (size[i] + other.size[i]) / 2) return false;
			return true;
		}

		internal bool IsBody => this is CharacterController || GetComponent<Rigidbody>() != null;
	}

	public class BoxCollider : Collider { }

	public class MeshCollider : Collider
	{
		public bool convex;
	}

	public class CharacterController : Collider
	{
		public CharacterController() { size = new Vector3(1, 2, 1); }
	}

	public class Rigidbody : Component
	{
		public bool isKinematic;
		public Vector3 velocity;
		public Vector3 angularVelocity;
		public float maxAngularVelocity = 7;

		static Vector3 Change(Vector3 force, ForceMode mode) =>
			mode == ForceMode.Force || mode == ForceMode.Acceleration ? force * 0.02f : force;

		public void AddForce(Vector3 force, ForceMode mode = ForceMode.Force)
		{
			if (!isKinematic) velocity += Change(force, mode);
		}

		public void AddTorque(float x, float y, float z, ForceMode mode)
		{
			if (isKinematic) return;
			angularVelocity += Change(new Vector3(x, y, z), mode);
			if (angularVelocity.magnitude > maxAngularVelocity)
				angularVelocity = angularVelocity.normalized * maxAngularVelocity;
		}

		public void AddRelativeTorque(Vector3 torque, ForceMode mode)
		{
			Vector3 t = transform.rotation * torque;
			AddTorque(t.x, t.y, t.z, mode);
		}

		// A body that isn't kinematic moves by its velocity, unless an enabled Animator above it
		// poses it, and its velocities fade so that it comes to rest in about a second.
		internal void Step()
		{
			if (isKinematic) return;
			var animator = transform.root.GetComponent<Animator>();
			if (!(animator && animator.enabled))
			{
				transform.position = transform.position + velocity * Time.deltaTime;
				transform.rotation = Quaternion.Euler(angularVelocity * (Time.deltaTime * 57.29578f)) * transform.rotation;
			}
			velocity = velocity.magnitude < 0.01f ? Vector3.zero : velocity * 0.9f;
			angularVelocity = angularVelocity.magnitude < 0.01f ? Vector3.zero : angularVelocity * 0.9f;
		}
	}

	public class CharacterJoint : Component
	{
		public bool enableProjection;
	}

	public class Collision
	{
		public GameObject gameObject;
	}

	public struct RaycastHit
	{
		public Collider collider;
		public Vector3 point;
		public Vector3 normal;
		public float distance;
		public Transform transform => collider.transform;
	}

	public static class Physics
	{
		internal static HashSet<(Collider, Collider)> touching = new HashSet<(Collider, Collider)>();

		static List<Collider> Colliders() => Engine.Scene.Where(g => g.activeInHierarchy)
			.SelectMany(g => g.components.OfType<Collider>()).Where(c => c.enabled).ToList();

		// A collider that holds the origin is not hit, unless holders count (at distance 0).
		static RaycastHit[] Cast(Vector3 origin, Vector3 direction, float pad, float maxDistance, bool holders)
		{
			direction = direction.normalized;
			var hits = new List<RaycastHit>();
			foreach (var c in Colliders())
			{
				float t = c.Cast(origin, direction, pad, out Vector3 normal);
				if (t < 0 && holders) t = 0;
				if (t >= 0 && t <= maxDistance)
					hits.Add(new RaycastHit { collider = c, distance = t, point = origin + direction * t, normal = normal });
			}
			return hits.OrderBy(h => h.distance).ToArray();
		}

		static bool First(RaycastHit[] hits, out RaycastHit hit)
		{
			hit = hits.FirstOrDefault();
			return hits.Length > 0;
		}

		public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance) =>
			First(Cast(ray.origin, ray.direction, 0, maxDistance, false), out hitInfo);

		public static RaycastHit[] RaycastAll(Ray ray, float maxDistance) => Cast(ray.origin, ray.direction, 0, maxDistance, false);

		public static bool SphereCast(Vector3 origin, float radius, Vector3 direction, out RaycastHit hitInfo, float maxDistance) =>
			First(Cast(origin, direction, radius, maxDistance, false), out hitInfo);

		public static RaycastHit[] SphereCastAll(Vector3 origin, float radius, Vector3 direction, float maxDistance, int layerMask) =>
			Cast(origin, direction, radius, maxDistance, true);

		// One physics step: bodies move, then each pair of overlapping colliders with a body on
		// one side gets OnTriggerEnter/OnTriggerExit (either is a trigger) or OnCollisionEnter.
		internal static void Step()
		{
			foreach (var body in Engine.Scene.Where(g => g.activeInHierarchy).SelectMany(g => g.components.OfType<Rigidbody>()).ToList())
				body.Step();
			var colliders = Colliders();
			var now = new HashSet<(Collider, Collider)>();
			for (int i = 0; i < colliders.Count; i++)
				for (int j = i + 1; j < colliders.Count; j++)
				{
					Collider a = colliders[i], b = colliders[j];
					if (!(a.IsBody || b.IsBody) || !a.Overlaps(b)) continue;
					now.Add((a, b));
					if (touching.Contains((a, b))) continue;
					if (a.isTrigger || b.isTrigger)
					{
						a.gameObject.SendMessage("OnTriggerEnter", b);
						b.gameObject.SendMessage("OnTriggerEnter", a);
					}
					else
					{
						a.gameObject.SendMessage("OnCollisionEnter", new Collision { gameObject = b.gameObject });
						b.gameObject.SendMessage("OnCollisionEnter", new Collision { gameObject = a.gameObject });
					}
				}
			foreach (var (a, b) in touching)
				if (!now.Contains((a, b)) && (a.isTrigger || b.isTrigger))
				{
					a.gameObject.SendMessage("OnTriggerExit", b);
					b.gameObject.SendMessage("OnTriggerExit", a);
				}
			touching = now;
		}
	}

	// Particles: each physics step a ray about 3 units ahead; a hit sends OnParticleCollision.
	public class ParticleSystem : MonoBehaviour
	{
		void FixedUpdate()
		{
			if (Physics.Raycast(new Ray(transform.position, transform.forward), out RaycastHit hit, 3))
				gameObject.SendMessage("OnParticleCollision", hit.collider.gameObject);
		}
	}
}
