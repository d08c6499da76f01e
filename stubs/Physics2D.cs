// Stand-in for Unity's 2D physics, small but real: bodies with gravity, velocity and spin, axis-aligned box
// colliders, trigger and collision messages when two boxes begin to overlap, the ground pushing dynamic bodies out,
// a layer collision matrix and overlap queries.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public enum ForceMode2D
	{
		Force = 0,
		Impulse = 1,
	}

	public sealed class Rigidbody2D : Component
	{
		public Vector2 velocity { get; set; }
		public float angularVelocity { get; set; }
		public bool isKinematic { get; set; }
		public bool freezeRotation { get; set; }
		public float mass { get; set; } = 1f;
		public float gravityScale { get; set; } = 1f;
		public float drag { get; set; }

		/// <summary>The object's z angle.</summary>
		public float rotation
		{
			get { return transform.eulerAngles.z; }
			set { transform.eulerAngles = new Vector3(0, 0, value); }
		}

		public void AddForce(Vector2 force, ForceMode2D mode = ForceMode2D.Force)
		{
			velocity += force * ((mode == ForceMode2D.Impulse ? 1f : StandIn.FRAME) / mass);
		}

		/// <summary>A body taken out of the world with its object comes back at rest.</summary>
		internal override void on_disable()
		{
			velocity = new Vector2(0, 0);
			angularVelocity = 0;
		}

		/// <summary>Turns the body as one of unit inertia would, in degrees per second.</summary>
		public void AddTorque(float torque, ForceMode2D mode = ForceMode2D.Force)
		{
			angularVelocity += torque * Mathf.Rad2Deg * ((mode == ForceMode2D.Impulse ? 1f : StandIn.FRAME) / mass);
		}
	}

	public class Collider2D : Behaviour
	{
		public bool isTrigger { get; set; }

		internal virtual bool box(out Vector2 min, out Vector2 max)
		{
			min = max = new Vector2(0, 0);
			return false;
		}

		/// <summary>The body that moves this collider: on its object or on a parent.</summary>
		internal Rigidbody2D body
		{
			get
			{
				for (Transform t = transform; t != null; t = t.parent)
				{
					Rigidbody2D rb = t.gameObject.GetComponent<Rigidbody2D>();
					if (rb != null)
						return rb;
				}
				return null;
			}
		}
	}

	/// <summary>An axis-aligned box: position + offset, size scaled by the object's scale; rotation is ignored.</summary>
	public sealed class BoxCollider2D : Collider2D
	{
		public Vector2 size { get; set; } = new Vector2(1, 1);
		public Vector2 offset { get; set; }

		internal override bool box(out Vector2 min, out Vector2 max)
		{
			Vector3 scale = transform.lossyScale;
			Vector2 center = (Vector2)transform.position + new Vector2(offset.x * scale.x, offset.y * scale.y);
			Vector2 half = new Vector2(Math.Abs(size.x * scale.x), Math.Abs(size.y * scale.y)) * 0.5f;
			min = center - half;
			max = center + half;
			return true;
		}
	}

	public class Collision2D
	{
		internal Collider2D m_collider;
	}

	public class Physics2D
	{
		internal static readonly Vector2 gravity = new Vector2(0, -9.81f);

		static readonly HashSet<int> s_ignored = new HashSet<int>();
		static readonly HashSet<long> s_touching = new HashSet<long>();

		/// <summary>The project's layer collision matrix: ignored pairs send nothing and do not push.</summary>
		public static void IgnoreLayerCollision(int layer1, int layer2, bool ignore = true)
		{
			int key = Math.Min(layer1, layer2) * 64 + Math.Max(layer1, layer2);
			if (ignore)
				s_ignored.Add(key);
			else
				s_ignored.Remove(key);
		}

		static bool ignored(int layer1, int layer2)
		{
			return s_ignored.Contains(Math.Min(layer1, layer2) * 64 + Math.Max(layer1, layer2));
		}

		public static Collider2D OverlapBox(Vector2 point, Vector2 size, float angle, int layerMask)
		{
			Collider2D[] all = OverlapBoxAll(point, size, angle, layerMask);
			return all.Length > 0 ? all[0] : null;
		}

		public static Collider2D[] OverlapBoxAll(Vector2 point, Vector2 size, float angle, int layerMask)
		{
			Vector2 half = new Vector2(Math.Abs(size.x), Math.Abs(size.y)) * 0.5f;
			List<Collider2D> found = new List<Collider2D>();
			foreach (Collider2D c in colliders())
				if ((layerMask & (1 << c.gameObject.layer)) != 0 && c.box(out Vector2 min, out Vector2 max)
					&& overlap(point - half, point + half, min, max))
					found.Add(c);
			return found.ToArray();
		}

		static List<Collider2D> colliders()
		{
			List<Collider2D> list = new List<Collider2D>();
			foreach (Component c in StandIn.s_components)
				if (c is Collider2D col && col.m_on)
					list.Add(col);
			return list;
		}

		static bool overlap(Vector2 amin, Vector2 amax, Vector2 bmin, Vector2 bmax)
		{
			return amin.x < bmax.x && bmin.x < amax.x && amin.y < bmax.y && bmin.y < amax.y;
		}

		/// <summary>One physics step: move the bodies, push them out of the ground, then send the new contacts.</summary>
		internal static void step()
		{
			float dt = Time.deltaTime;
			foreach (Component c in StandIn.s_components.ToArray())
				if (c is Rigidbody2D rb && rb.m_on)
				{
					if (!rb.isKinematic)
						rb.velocity = (rb.velocity + gravity * (rb.gravityScale * dt)) * (1f / (1f + dt * rb.drag));
					rb.transform.position += (Vector3)(rb.velocity * dt);
					if (!rb.freezeRotation && rb.angularVelocity != 0)
						rb.rotation += rb.angularVelocity * dt;
				}
			List<Collider2D> all = colliders();
			// The body of each collider, and its box once the ground has pushed the bodies out, are found once a step.
			Rigidbody2D[] bodies = all.ConvertAll(c => c.body).ToArray();
			push_out(all, bodies);
			Vector2[] min = new Vector2[all.Count], max = new Vector2[all.Count];
			bool[] solid = new bool[all.Count];
			for (int i = 0; i < all.Count; i++)
				solid[i] = all[i].box(out min[i], out max[i]);
			List<KeyValuePair<Collider2D, Collider2D>> begun = new List<KeyValuePair<Collider2D, Collider2D>>();
			HashSet<long> touching = new HashSet<long>();
			for (int i = 0; i < all.Count; i++)
				for (int j = i + 1; j < all.Count; j++)
				{
					Collider2D a = all[i], b = all[j];
					if (ignored(a.gameObject.layer, b.gameObject.layer) || (bodies[i] == null && bodies[j] == null))
						continue;
					if (!solid[i] || !solid[j] || !overlap(min[i], max[i], min[j], max[j]))
						continue;
					long key = Math.Min(a.m_id, b.m_id) * (long)int.MaxValue + Math.Max(a.m_id, b.m_id);
					touching.Add(key);
					if (!s_touching.Contains(key))
						begun.Add(new KeyValuePair<Collider2D, Collider2D>(a, b));
				}
			s_touching.Clear();
			s_touching.UnionWith(touching);
			foreach (KeyValuePair<Collider2D, Collider2D> pair in begun)
			{
				if (pair.Key.isTrigger || pair.Value.isTrigger)
				{
					send(pair.Key, "OnTriggerEnter2D", pair.Value);
					send(pair.Value, "OnTriggerEnter2D", pair.Key);
				}
				else
				{
					send(pair.Key, "OnCollisionEnter2D", new Collision2D { m_collider = pair.Value });
					send(pair.Value, "OnCollisionEnter2D", new Collision2D { m_collider = pair.Key });
				}
			}
		}

		static void send(Collider2D to, string message, object arg)
		{
			if (!to.m_on)
				return;
			foreach (Component c in to.gameObject.m_components.ToArray())
				if (c is MonoBehaviour && !c.m_destroyed)
					StandIn.send(c, message, arg);
		}

		/// <summary>A dynamic body's solid box inside a solid box with no body (the ground) is pushed out along the shallower axis.</summary>
		static void push_out(List<Collider2D> all, Rigidbody2D[] bodies)
		{
			for (int i = 0; i < all.Count; i++)
			{
				Collider2D a = all[i];
				Rigidbody2D rb = bodies[i];
				if (a.isTrigger || rb == null || rb.isKinematic)
					continue;
				for (int j = 0; j < all.Count; j++)
				{
					Collider2D g = all[j];
					if (g.isTrigger || bodies[j] != null || ignored(a.gameObject.layer, g.gameObject.layer))
						continue;
					if (!a.box(out Vector2 amin, out Vector2 amax) || !g.box(out Vector2 gmin, out Vector2 gmax) || !overlap(amin, amax, gmin, gmax))
						continue;
					float up = gmax.y - amin.y, down = amax.y - gmin.y, right = gmax.x - amin.x, left = amax.x - gmin.x;
					float dy = up < down ? up : -down, dx = right < left ? right : -left;
					Vector2 v = rb.velocity;
					if (Math.Abs(dy) <= Math.Abs(dx))
					{
						rb.transform.position += new Vector3(0, dy, 0);
						rb.velocity = new Vector2(v.x, 0);
					}
					else
					{
						rb.transform.position += new Vector3(dx, 0, 0);
						rb.velocity = new Vector2(0, v.y);
					}
				}
			}
		}

		internal static void clear()
		{
			s_touching.Clear();
		}
	}
}
