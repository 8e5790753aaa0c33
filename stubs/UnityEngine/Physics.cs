// Stand-in for the engine's (UnityEngine) small physics step: rigidbodies move under gravity and
// their forces; box and sphere colliders (axis-aligned) raise OnTriggerEnter / OnCollisionEnter on
// both objects when two start to overlap, and a rigidbody bounces off a solid collider.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	/// <summary>
	/// Moves rigidbodies once per Simulate call and sends only OnTriggerEnter and OnCollisionEnter,
	/// to both objects, when a pair first overlaps. Unlike Unity, it sends no Stay or Exit messages
	/// and applies no drag or physic materials.
	/// </summary>
	public sealed class Rigidbody : Component
	{
		public Vector3 velocity;
		public Vector3 angularVelocity;
		public float mass = 1;
		bool kinematic;

		/// <summary>A body made kinematic stops: it starts again from rest.</summary>
		public bool isKinematic
		{
			get { return kinematic; }
			set { kinematic = value; if (value) velocity = angularVelocity = Vector3.zero; }
		}
		public bool useGravity = true;

		public void AddForce(Vector3 force, ForceMode mode)
		{
			if (mode == ForceMode.Impulse) velocity += force / mass;
			else if (mode == ForceMode.VelocityChange) velocity += force;
			else velocity += force / mass * Time.fixedDeltaTime;
		}
		public void AddRelativeForce(float x, float y, float z, ForceMode mode) { AddForce(transform.rotation * new Vector3(x, y, z), mode); }
		public void AddRelativeTorque(float x, float y, float z, ForceMode mode) { AddRelativeTorque(new Vector3(x, y, z), mode); }
		public void AddRelativeTorque(Vector3 torque) { AddRelativeTorque(torque, ForceMode.Force); }
		public void AddRelativeTorque(Vector3 torque, ForceMode mode)
		{
			torque = transform.rotation * torque;
			if (mode == ForceMode.Force) torque *= Time.fixedDeltaTime;
			// Angular change is divided by mass here, while Unity divides torque by the body's
			// inertia tensor.
			angularVelocity += mode == ForceMode.VelocityChange ? torque : torque / mass;
		}
		/// <summary>Pushes the body away from the point, weaker with distance, nothing beyond the radius.</summary>
		public void AddExplosionForce(float force, Vector3 position, float radius, float upwardsModifier)
		{
			Vector3 away = transform.position - position + Vector3.up * upwardsModifier * 0.1f;
			float distance = away.magnitude;
			if (distance > radius) return;
			// Applied as an impulse, while Unity's four-argument overload uses ForceMode.Force.
			AddForce(away.normalized * force * (1 - distance / radius), ForceMode.Impulse);
		}
	}

	public class Collider : Component
	{
		public bool enabled = true;
		public bool isTrigger;
		public Vector3 center;

		internal Vector3 WorldCenter { get { return transform.TransformPoint(center); } }
		internal virtual Vector3 HalfExtents { get { return Vector3.zero; } }
		internal Rigidbody Body
		{
			get
			{
				for (Transform t = transform; (object)t != null; t = t.parent)
				{
					Rigidbody r = t.GetComponent<Rigidbody>();
					if ((object)r != null) return r;
				}
				return null;
			}
		}
	}

	public sealed class BoxCollider : Collider
	{
		public Vector3 size = Vector3.one;
		internal override Vector3 HalfExtents
		{
			get { Vector3 s = transform.lossyScale; return new Vector3(Mathf.Abs(s.x * size.x), Mathf.Abs(s.y * size.y), Mathf.Abs(s.z * size.z)) * 0.5f; }
		}
	}

	public sealed class SphereCollider : Collider
	{
		public float radius = 0.5f;
		internal float WorldRadius
		{
			get { Vector3 s = transform.lossyScale; return radius * Mathf.Max(Mathf.Abs(s.x), Mathf.Max(Mathf.Abs(s.y), Mathf.Abs(s.z))); }
		}
		internal override Vector3 HalfExtents { get { float r = WorldRadius; return new Vector3(r, r, r); } }
	}

	public sealed class Collision
	{
		public Collider collider;
		public Vector3 relativeVelocity;
		public GameObject gameObject { get { return collider.gameObject; } }
		public Transform transform { get { return collider.transform; } }
		public Rigidbody rigidbody { get { return collider.Body; } }
	}

	public static class Physics
	{
		public static Vector3 gravity = new Vector3(0, -9.81f, 0);
		static readonly HashSet<KeyValuePair<Collider, Collider>> touching = new HashSet<KeyValuePair<Collider, Collider>>();

		internal static void Simulate(float dt)
		{
			List<Rigidbody> bodies = Object.FindObjectsOfType(typeof(Rigidbody)).Cast<Rigidbody>().ToList();
			foreach (Rigidbody body in bodies.Where(b => !b.isKinematic))
			{
				if (body.useGravity) body.velocity += gravity * dt;
				body.transform.position += body.velocity * dt;
				if (body.angularVelocity.sqrMagnitude > 0)
					body.transform.rotation = Quaternion.Euler(body.angularVelocity * (dt * Mathf.Rad2Deg)) * body.transform.rotation;
			}
			List<Collider> colliders = Object.FindObjectsOfType(typeof(Collider)).Cast<Collider>().Where(c => c.enabled).ToList();
			var now = new HashSet<KeyValuePair<Collider, Collider>>();
			for (int i = 0; i < colliders.Count; i++)
				for (int j = i + 1; j < colliders.Count; j++)
				{
					Collider a = colliders[i], b = colliders[j];
					Rigidbody ra = a.Body, rb = b.Body;
					if ((object)ra == null && (object)rb == null || (object)ra == (object)rb) continue;
					if (!Overlap(a, b)) continue;
					var pair = new KeyValuePair<Collider, Collider>(a, b);
					now.Add(pair);
					if (touching.Contains(pair)) continue;
					if (a.isTrigger || b.isTrigger)
					{
						a.gameObject.SendMessage("OnTriggerEnter", b, SendMessageOptions.DontRequireReceiver);
						b.gameObject.SendMessage("OnTriggerEnter", a, SendMessageOptions.DontRequireReceiver);
						continue;
					}
					Vector3 relative = ((object)ra == null ? Vector3.zero : ra.velocity) - ((object)rb == null ? Vector3.zero : rb.velocity);
					Bounce(a, b, ra, rb);
					a.gameObject.SendMessage("OnCollisionEnter", new Collision { collider = b, relativeVelocity = relative }, SendMessageOptions.DontRequireReceiver);
					b.gameObject.SendMessage("OnCollisionEnter", new Collision { collider = a, relativeVelocity = relative }, SendMessageOptions.DontRequireReceiver);
				}
			touching.Clear();
			touching.UnionWith(now);
		}

		/// <summary>
		/// Boxes are compared as axis-aligned and their rotation is ignored, unlike Unity's
		/// oriented box colliders.
		/// </summary>
		static bool Overlap(Collider a, Collider b)
		{
			SphereCollider sa = a as SphereCollider, sb = b as SphereCollider;
			if ((object)sa != null && (object)sb != null)
				return Vector3.Distance(sa.WorldCenter, sb.WorldCenter) <= sa.WorldRadius + sb.WorldRadius;
			if ((object)sa != null || (object)sb != null)
			{
				SphereCollider s = sa ?? sb; Collider box = (object)sa != null ? b : a;
				Vector3 c = s.WorldCenter, bc = box.WorldCenter, h = box.HalfExtents;
				Vector3 nearest = new Vector3(Mathf.Clamp(c.x, bc.x - h.x, bc.x + h.x), Mathf.Clamp(c.y, bc.y - h.y, bc.y + h.y), Mathf.Clamp(c.z, bc.z - h.z, bc.z + h.z));
				return Vector3.Distance(nearest, c) <= s.WorldRadius;
			}
			Vector3 d = a.WorldCenter - b.WorldCenter, e = a.HalfExtents + b.HalfExtents;
			return Mathf.Abs(d.x) <= e.x && Mathf.Abs(d.y) <= e.y && Mathf.Abs(d.z) <= e.z;
		}

		// The moving body is pushed out along the axis of least overlap and its speed on that axis reversed, halved.
		static void Bounce(Collider a, Collider b, Rigidbody ra, Rigidbody rb)
		{
			Rigidbody body = (object)ra != null && !ra.isKinematic ? ra : rb;
			if ((object)body == null || body.isKinematic) return;
			Collider mine = body == ra ? a : b, other = body == ra ? b : a;
			Vector3 d = mine.WorldCenter - other.WorldCenter, e = mine.HalfExtents + other.HalfExtents;
			int axis = 0; float least = float.MaxValue;
			for (int i = 0; i < 3; i++)
			{
				float overlap = e[i] - Mathf.Abs(d[i]);
				if (overlap < least) { least = overlap; axis = i; }
			}
			Vector3 push = Vector3.zero, v = body.velocity;
			push[axis] = d[axis] >= 0 ? least : -least;
			body.transform.position += push;
			// The body keeps half its approaching speed whatever the colliders' physic materials
			// are, while Unity uses those materials to set the bounce.
			if (v[axis] * push[axis] < 0) v[axis] = -v[axis] * 0.5f;
			body.velocity = v;
		}
	}
}
