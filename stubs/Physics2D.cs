// Stand-in for Unity's 2D physics: bodies, box colliders, layer collisions and overlap queries. For now the types
// keep their state only; the step and the overlap queries come with the endless-mode scenes.
using System;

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

		/// <summary>The object's z angle.</summary>
		public float rotation
		{
			get { return transform.eulerAngles.z; }
			set { transform.eulerAngles = new Vector3(0, 0, value); }
		}

		public void AddForce(Vector2 force, ForceMode2D mode = ForceMode2D.Force)
		{
		}

		public void AddTorque(float torque, ForceMode2D mode = ForceMode2D.Force)
		{
		}
	}

	public class Collider2D : Behaviour
	{
	}

	public sealed class BoxCollider2D : Collider2D
	{
	}

	public class Collision2D
	{
	}

	public class Physics2D
	{
		public static Collider2D OverlapBox(Vector2 point, Vector2 size, float angle, int layerMask)
		{
			return null;
		}

		public static Collider2D[] OverlapBoxAll(Vector2 point, Vector2 size, float angle, int layerMask)
		{
			return new Collider2D[0];
		}

		internal static void step()
		{
		}
	}
}
