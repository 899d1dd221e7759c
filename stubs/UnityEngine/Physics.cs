// Stand-in for the Unity engine (UnityEngine): plain physics on sphere colliders. Forces move the
// non-kinematic bodies, new overlaps send OnCollisionEnter or OnTriggerEnter to both objects, and
// rays and spheres are tested against the active colliders.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Rigidbody : Component
	{
		public Vector3 velocity;
		public Vector3 angularVelocity;
		public bool isKinematic;
		public float drag;
		[NonSerialized]
		internal Vector3 force;

		public void AddForceAtPosition(Vector3 force, Vector3 position)
		{
			this.force = this.force + force;
		}

		public void MovePosition(Vector3 position)
		{
			transform.position = position;
		}
	}

	public class Collider : Component
	{
		public bool isTrigger;

		/// <summary>
		/// The body of this object or its nearest parent that has one.
		/// </summary>
		internal Rigidbody body
		{
			get
			{
				for (Transform t = transform; t != null; t = t.parent)
					if (t.GetComponent<Rigidbody>() != null)
						return t.GetComponent<Rigidbody>();
				return null;
			}
		}
	}

	public class SphereCollider : Collider
	{
		public float radius = 0.5f;
	}

	public class Collision
	{
		public GameObject gameObject;
	}

	public struct RaycastHit
	{
		public Transform transform;
		public Rigidbody rigidbody;
	}

	public struct LayerMask
	{
		public int value;

		public static implicit operator int(LayerMask mask)
		{
			return mask.value;
		}

		public static implicit operator LayerMask(int value)
		{
			return new LayerMask { value = value };
		}
	}

	public static class Physics
	{
		internal static readonly HashSet<(Collider, Collider)> contacts = new HashSet<(Collider, Collider)>();

		private static bool overlaps(SphereCollider a, Vector3 center, float radius)
		{
			return Vector3.Distance(a.transform.position, center) < a.radius + radius;
		}

		/// <summary>
		/// One fixed step: moves the bodies, then reports the pairs that newly touch. A collision
		/// needs a non-kinematic body and stops it; a trigger needs any body.
		/// </summary>
		internal static void step(float dt)
		{
			List<SphereCollider> colliders = new List<SphereCollider>(Object.FindObjectsOfType<SphereCollider>());
			foreach (SphereCollider c in colliders)
			{
				Rigidbody r = c.GetComponent<Rigidbody>();
				if (r == null || r.isKinematic)
					continue;
				r.velocity = (r.velocity + r.force * dt) * Math.Max(0f, 1f - r.drag * dt);
				r.force = new Vector3(0, 0, 0);
				r.transform.position = r.transform.position + r.velocity * dt;
			}

			Rigidbody[] bodies = colliders.ConvertAll(c => c.body).ToArray();
			List<(Collider, Collider)> touching = new List<(Collider, Collider)>();
			for (int i = 0; i < colliders.Count; i++)
				for (int j = i + 1; j < colliders.Count; j++)
					if ((bodies[i] != null || bodies[j] != null) && bodies[i] != bodies[j] && overlaps(colliders[i], colliders[j].transform.position, colliders[j].radius))
						touching.Add((colliders[i], colliders[j]));

			HashSet<(Collider, Collider)> now = new HashSet<(Collider, Collider)>(touching);
			foreach ((Collider a, Collider b) in touching)
			{
				if (contacts.Contains((a, b)) || !a.gameObject.inHierarchy || !b.gameObject.inHierarchy)
					continue;
				if (a.isTrigger || b.isTrigger)
				{
					a.gameObject.SendMessage("OnTriggerEnter", b);
					b.gameObject.SendMessage("OnTriggerEnter", a);
					continue;
				}
				Rigidbody ra = a.body;
				Rigidbody rb = b.body;
				bool aMoves = ra != null && !ra.isKinematic;
				bool bMoves = rb != null && !rb.isKinematic;
				if (!aMoves && !bMoves)
					continue;
				if (aMoves)
					ra.velocity = new Vector3(0, 0, 0);
				if (bMoves)
					rb.velocity = new Vector3(0, 0, 0);
				a.gameObject.SendMessage("OnCollisionEnter", new Collision { gameObject = b.gameObject });
				b.gameObject.SendMessage("OnCollisionEnter", new Collision { gameObject = a.gameObject });
			}
			contacts.Clear();
			contacts.UnionWith(now);
		}

		/// <summary>
		/// The nearest collider on the mask that the ray enters within maxDistance; colliders that
		/// hold the origin are not hit.
		/// </summary>
		public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance, int layerMask)
		{
			hitInfo = new RaycastHit();
			Vector3 d = direction.normalized;
			float best = float.MaxValue;
			foreach (SphereCollider c in Object.FindObjectsOfType<SphereCollider>())
			{
				if ((layerMask & (1 << c.gameObject.layer)) == 0)
					continue;
				Vector3 toCenter = c.transform.position - origin;
				if (toCenter.magnitude < c.radius)
					continue;
				float along = toCenter.x * d.x + toCenter.y * d.y + toCenter.z * d.z;
				float miss = toCenter.magnitude * toCenter.magnitude - along * along;
				if (along < 0 || miss > c.radius * c.radius)
					continue;
				float distance = along - (float)Math.Sqrt(c.radius * c.radius - miss);
				if (distance <= maxDistance && distance < best)
				{
					best = distance;
					hitInfo = new RaycastHit { transform = c.transform, rigidbody = c.body };
				}
			}
			return best < float.MaxValue;
		}

		public static Collider[] OverlapSphere(Vector3 position, float radius)
		{
			return Array.FindAll(Object.FindObjectsOfType<SphereCollider>(), c => overlaps(c, position, radius));
		}
	}
}
