// Stand-in for Unity's physics (colliders, Rigidbody, CharacterController, Physics queries), written for this game's
// headless build. No physics engine runs: colliders keep their shape and report their world bounds, a Rigidbody's
// moves are applied to its transform at once, and forces do nothing. The queries (Raycast, RaycastAll, OverlapSphere)
// test the enabled colliders of active objects by their world bounds and layer. A CharacterController moves its
// transform by the motion asked, standing on a flat ground at y = 0 (the lanes' floor), so runs can land. Trigger
// contacts are raised on each fixed step by the world bounds (OnTriggerEnter/OnTriggerExit); there is no solid response.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public enum ForceMode { Force = 0, Impulse = 1, VelocityChange = 2, Acceleration = 5 }

	[Flags]
	public enum CollisionFlags { None = 0, Sides = 1, Above = 2, Below = 4 }

	public struct Ray
	{
		public Ray(Vector3 origin, Vector3 direction) { this.origin = origin; this.direction = direction.normalized; }
		public Vector3 origin { get; }
		public Vector3 direction { get; }
	}

	public struct RaycastHit
	{
		public Collider collider { get; set; }
		public Transform transform { get { return collider != null ? collider.transform : null; } }
		public Vector3 point { get; set; }
		public Vector3 normal { get; set; }
		public float distance { get; set; }
	}

	public class Collision
	{
	}

	public class ControllerColliderHit
	{
		public Vector3 point { get; internal set; }
		public Vector3 normal { get; internal set; }
	}

	public class Collider : Component
	{
		[SerializeField] bool m_Enabled = true;
		[SerializeField] bool m_IsTrigger;

		public bool enabled { get { return m_Enabled; } set { m_Enabled = value; } }
		public bool isTrigger { get { return m_IsTrigger; } set { m_IsTrigger = value; } }

		// the world box around the shape; empty when disabled or inactive, as in Unity
		public Bounds bounds
		{
			get { return m_Enabled && gameObject.activeInHierarchy ? WorldBounds() : new Bounds(Vector3.zero, Vector3.zero); }
		}
		protected virtual Bounds WorldBounds() { return new Bounds(transform.position, Vector3.zero); }

		// the box around a local box (center, size) once transformed to the world
		protected Bounds TransformBox(Vector3 center, Vector3 size)
		{
			Vector3 e = size * 0.5f;
			Bounds b = new Bounds(transform.TransformPoint(center - e), Vector3.zero);
			for (int i = 1; i < 8; i++)
				b.Encapsulate(transform.TransformPoint(center + new Vector3((i & 1) != 0 ? e.x : -e.x, (i & 2) != 0 ? e.y : -e.y, (i & 4) != 0 ? e.z : -e.z)));
			return b;
		}

		// a ray that starts inside the collider doesn't hit it, as in Unity
		public bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance)
		{
			hitInfo = default(RaycastHit);
			if (!m_Enabled || !gameObject.activeInHierarchy)
				return false;
			return Physics.Hit(this, ray.origin, ray.direction, maxDistance, out hitInfo);
		}
	}

	public class BoxCollider : Collider
	{
		[SerializeField] Vector3 m_Center = Vector3.zero;
		[SerializeField] Vector3 m_Size = Vector3.one;

		public Vector3 center { get { return m_Center; } set { m_Center = value; } }
		public Vector3 size { get { return m_Size; } set { m_Size = value; } }

		protected override Bounds WorldBounds() { return TransformBox(m_Center, m_Size); }
	}

	public class CharacterController : Collider
	{
		[SerializeField] Vector3 m_Center = Vector3.zero;
		[SerializeField] float m_Height = 2f;
		[SerializeField] float m_Radius = 0.5f;
		[NonSerialized] bool m_grounded;

		public Vector3 center { get { return m_Center; } set { m_Center = value; } }
		public float height { get { return m_Height; } set { m_Height = value; } }
		public float radius { get { return m_Radius; } set { m_Radius = value; } }
		public bool isGrounded { get { return m_grounded; } }

		protected override Bounds WorldBounds() { return TransformBox(m_Center, new Vector3(m_Radius * 2f, Mathf.Max(m_Height, m_Radius * 2f), m_Radius * 2f)); }

		// moves by the motion; a move down stops where the capsule's bottom meets the ground
		public CollisionFlags Move(Vector3 motion)
		{
			Vector3 position = transform.position + motion;
			float bottom = position.y + (m_Center.y - m_Height * 0.5f) * transform.lossyScale.y;
			m_grounded = motion.y <= 0f && bottom <= 0f;
			if (m_grounded)
				position.y -= bottom;
			transform.position = position;
			return m_grounded ? CollisionFlags.Below : CollisionFlags.None;
		}
	}

	public class Rigidbody : Component
	{
		[SerializeField] bool m_IsKinematic;
		[SerializeField] bool m_UseGravity = true;
		[SerializeField] bool m_DetectCollisions = true;

		public bool isKinematic { get { return m_IsKinematic; } set { m_IsKinematic = value; } }
		public bool useGravity { get { return m_UseGravity; } set { m_UseGravity = value; } }
		public bool detectCollisions { get { return m_DetectCollisions; } set { m_DetectCollisions = value; } }

		public Vector3 position { get { return transform.position; } set { transform.position = value; } }
		public Quaternion rotation { get { return transform.rotation; } set { transform.rotation = value; } }
		public void MovePosition(Vector3 position) { transform.position = position; }
		public void MoveRotation(Quaternion rotation) { transform.rotation = rotation; }

		// no simulation steps here, so forces move nothing
		public void AddForce(Vector3 force, ForceMode mode = ForceMode.Force) { }
		public void AddTorque(Vector3 torque, ForceMode mode = ForceMode.Force) { }
	}

	public static class Physics
	{
		public const int DefaultRaycastLayers = ~4;
		public const int AllLayers = ~0;

		public static Vector3 gravity { get; set; } = new Vector3(0f, -9.81f, 0f);

		// the enabled colliders of active scene objects on the layers of the mask
		static List<Collider> Colliders(int layerMask)
		{
			List<Collider> found = new List<Collider>();
			foreach (Collider c in Object.FindObjectsOfType<Collider>())
				if (c.enabled && (layerMask & (1 << c.gameObject.layer)) != 0)
					found.Add(c);
			return found;
		}

		static float Axis(Vector3 v, int i) { return i == 0 ? v.x : i == 1 ? v.y : v.z; }

		// a ray against the collider's world box (slab test): where it enters the box, if it does within maxDistance
		internal static bool Hit(Collider collider, Vector3 origin, Vector3 direction, float maxDistance, out RaycastHit hit)
		{
			hit = default(RaycastHit);
			Vector3 dir = direction.normalized;
			if (dir == Vector3.zero)
				return false;
			Bounds b = collider.bounds;
			float near = float.NegativeInfinity, far = float.PositiveInfinity;
			int axis = 0;
			for (int i = 0; i < 3; i++)
			{
				float o = Axis(origin, i), d = Axis(dir, i), min = Axis(b.min, i), max = Axis(b.max, i);
				if (d == 0f)
				{
					if (o < min || o > max)
						return false;
					continue;
				}
				float t1 = (min - o) / d, t2 = (max - o) / d;
				if (t1 > t2)
				{
					float t = t1;
					t1 = t2;
					t2 = t;
				}
				if (t1 > near)
				{
					near = t1;
					axis = i;
				}
				far = Mathf.Min(far, t2);
			}
			if (near < 0f || near > far || near > maxDistance)
				return false;
			float side = Axis(dir, axis) > 0f ? -1f : 1f;
			Vector3 normal = new Vector3(axis == 0 ? side : 0f, axis == 1 ? side : 0f, axis == 2 ? side : 0f);
			hit = new RaycastHit { collider = collider, point = origin + dir * near, normal = normal, distance = near };
			return true;
		}

		public static bool Raycast(Vector3 origin, Vector3 direction, float maxDistance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers)
		{
			RaycastHit hit;
			return Raycast(origin, direction, out hit, maxDistance, layerMask);
		}
		// the nearest hit
		public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers)
		{
			hitInfo = default(RaycastHit);
			bool found = false;
			foreach (RaycastHit hit in RaycastAll(origin, direction, maxDistance, layerMask))
				if (!found || hit.distance < hitInfo.distance)
				{
					hitInfo = hit;
					found = true;
				}
			return found;
		}
		public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers)
		{
			return Raycast(ray.origin, ray.direction, out hitInfo, maxDistance, layerMask);
		}
		// every hit, in no particular order, as in Unity
		public static RaycastHit[] RaycastAll(Vector3 origin, Vector3 direction, float maxDistance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers)
		{
			List<RaycastHit> hits = new List<RaycastHit>();
			foreach (Collider c in Colliders(layerMask))
			{
				RaycastHit hit;
				if (Hit(c, origin, direction, maxDistance, out hit))
					hits.Add(hit);
			}
			return hits.ToArray();
		}
		// the colliders whose world box the sphere touches
		public static Collider[] OverlapSphere(Vector3 position, float radius, int layerMask = AllLayers)
		{
			List<Collider> found = new List<Collider>();
			foreach (Collider c in Colliders(layerMask))
			{
				Bounds b = c.bounds;
				Vector3 closest = new Vector3(Mathf.Clamp(position.x, b.min.x, b.max.x), Mathf.Clamp(position.y, b.min.y, b.max.y), Mathf.Clamp(position.z, b.min.z, b.max.z));
				if ((closest - position).sqrMagnitude <= radius * radius)
					found.Add(c);
			}
			return found.ToArray();
		}
		// the pairs of layers whose colliders raise no contact
		public static void IgnoreLayerCollision(int layer1, int layer2, bool ignore = true)
		{
			s_ignored[layer1 * 32 + layer2] = s_ignored[layer2 * 32 + layer1] = ignore;
		}

		static readonly bool[] s_ignored = new bool[32 * 32];
		static HashSet<(Collider, Collider)> s_touching = new HashSet<(Collider, Collider)>();

		internal static void Reset()
		{
			Array.Clear(s_ignored);
			s_touching.Clear();
		}

		// the body a collider moves with: the Rigidbody or CharacterController on its object or the nearest parent's
		static Component Body(Collider c)
		{
			for (Transform t = c.transform; t != null; t = t.parent)
			{
				Component body = (Component)t.GetComponent<Rigidbody>() ?? t.GetComponent<CharacterController>();
				if (body != null)
					return body;
			}
			return null;
		}

		// a fixed step's trigger contacts (Engine.RunFrame): two enabled colliders of active objects, one a trigger and
		// one moving with a body (a different one for each), whose world boxes began to overlap get OnTriggerEnter on
		// both objects' scripts, and OnTriggerExit when they stop; a pair whose collider went away (disabled, inactive,
		// destroyed) is forgotten without a message, as Unity sends no OnTriggerExit then. Sweeps the boxes along z.
		internal static void Contacts()
		{
			List<(Collider collider, Component body, Bounds box)> all = new List<(Collider, Component, Bounds)>();
			foreach (Collider c in Object.FindObjectsOfType<Collider>())
			{
				Component body = Body(c);
				if (c.enabled && !(body is Rigidbody && !((Rigidbody)body).detectCollisions))
					all.Add((c, body, c.bounds));
			}
			all.Sort((a, b) => a.box.min.z.CompareTo(b.box.min.z));
			HashSet<Collider> present = new HashSet<Collider>();
			HashSet<(Collider, Collider)> touching = new HashSet<(Collider, Collider)>();
			List<(Collider, Collider)> entered = new List<(Collider, Collider)>();
			for (int i = 0; i < all.Count; i++)
			{
				var a = all[i];
				present.Add(a.collider);
				for (int j = i + 1; j < all.Count && all[j].box.min.z < a.box.max.z; j++)
				{
					var b = all[j];
					if ((!a.collider.isTrigger && !b.collider.isTrigger) || (a.body == null && b.body == null) || a.body == b.body
						|| s_ignored[a.collider.gameObject.layer * 32 + b.collider.gameObject.layer]
						|| a.box.min.x >= b.box.max.x || b.box.min.x >= a.box.max.x || a.box.min.y >= b.box.max.y || b.box.min.y >= a.box.max.y)
						continue;
					touching.Add((a.collider, b.collider));
					if (!s_touching.Remove((a.collider, b.collider)) && !s_touching.Remove((b.collider, a.collider)))
						entered.Add((a.collider, b.collider));
				}
			}
			HashSet<(Collider, Collider)> exited = s_touching;
			s_touching = touching;
			foreach ((Collider a, Collider b) in exited)
				if (present.Contains(a) && present.Contains(b))
					Send("OnTriggerExit", a, b);
			foreach ((Collider a, Collider b) in entered)
				Send("OnTriggerEnter", a, b);
		}

		static void Send(string message, Collider a, Collider b)
		{
			if (a != null && b != null)
			{
				Engine.SendMessage(a.gameObject, message, b);
				Engine.SendMessage(b.gameObject, message, a);
			}
		}
	}
}
