// Stand-in for the Unity engine's physics, not the engine: bodies move by velocity and forces, and
// sphere and box colliders report their first touch. There is no bounce.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public class Rigidbody : Component
	{
		public Vector3 velocity;
		public Vector3 angularVelocity;
		public float mass = 1;
		internal Vector3 force;

		public Quaternion rotation { get { return transform.rotation; } set { transform.rotation = value; } }

		/// <summary>
		/// Collected until the next physics step, which turns it into velocity over that step.
		/// </summary>
		public void AddForce(Vector3 f) { force += f; }
	}

	public class Collider : Component { }

	public class SphereCollider : Collider
	{
		public float radius = 0.5f;
	}

	/// <summary>
	/// Axis-aligned: the object's rotation is not applied.
	/// </summary>
	public class BoxCollider : Collider
	{
		public Vector3 size = Vector3.one;
	}

	public struct ContactPoint
	{
		public Vector3 point;
		public Vector3 normal;
	}

	public class Collision
	{
		public GameObject gameObject;
		public ContactPoint[] contacts;
	}

	internal static class Physics
	{
		internal static HashSet<(Collider, Collider)> touching = new HashSet<(Collider, Collider)>();

		internal static void Step(float dt)
		{
			if (dt <= 0) return;
			// No gravity is added and angularVelocity is never applied in this stub, unlike Unity,
			// where a body falls under gravity by default and turns by its angular velocity.
			foreach (Rigidbody body in Engine.Live<Rigidbody>())
			{
				body.velocity += body.force / body.mass * dt;
				body.force = Vector3.zero;
				body.transform.position += body.velocity * dt;
			}
			List<Collider> colliders = Engine.Live<Collider>().ToList();
			HashSet<(Collider, Collider)> now = new HashSet<(Collider, Collider)>();
			for (int i = 0; i < colliders.Count; i++)
				for (int j = i + 1; j < colliders.Count; j++)
				{
					Collider a = colliders[i], b = colliders[j];
					Vector3 point;
					if ((!a.rigidbody && !b.rigidbody) || !Touch(a, b, out point)) continue;
					now.Add((a, b));
					if (touching.Contains((a, b))) continue;
					Send(a, b, point);
					Send(b, a, point);
				}
			touching = now;
		}

		private static bool Touch(Collider a, Collider b, out Vector3 point)
		{
			if (a is BoxCollider) { Collider c = a; a = b; b = c; }
			point = Vector3.zero;
			SphereCollider sphere = a as SphereCollider;
			// Two boxes never touch in this stub, unlike Unity, where box colliders collide with
			// each other.
			if (sphere == null) return false;
			Vector3 centre = sphere.transform.position;
			Vector3 other = b.transform.position;
			SphereCollider otherSphere = b as SphereCollider;
			if (otherSphere != null)
			{
				// The point of the other sphere nearest this centre, or the centre itself inside it.
				Vector3 d = centre - other;
				float r = Radius(otherSphere);
				point = d.magnitude <= r ? centre : other + d.normalized * r;
			}
			else
			{
				Vector3 s = ((BoxCollider)b).size, scale = b.transform.localScale;
				point = new Vector3(Clamp(centre.x, other.x, s.x * scale.x), Clamp(centre.y, other.y, s.y * scale.y), Clamp(centre.z, other.z, s.z * scale.z));
			}
			return (point - centre).magnitude <= Radius(sphere);
		}

		private static float Clamp(float v, float centre, float size)
		{
			return Mathf.Clamp(v, centre - Mathf.Abs(size) / 2, centre + Mathf.Abs(size) / 2);
		}

		private static float Radius(SphereCollider s)
		{
			Vector3 scale = s.transform.localScale;
			return s.radius * Mathf.Max(Mathf.Abs(scale.x), Mathf.Max(Mathf.Abs(scale.y), Mathf.Abs(scale.z)));
		}

		private static void Send(Collider self, Collider other, Vector3 point)
		{
			Vector3 normal = (self.transform.position - point).normalized;
			Collision collision = new Collision {
				gameObject = other.gameObject,
				contacts = new[] { new ContactPoint { point = point, normal = normal.magnitude > 0 ? normal : Vector3.up } }
			};
			foreach (MonoBehaviour b in self.gameObject.components.OfType<MonoBehaviour>().ToList()) Engine.Call(b, "OnCollisionEnter", collision);
		}
	}
}
