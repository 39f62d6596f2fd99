// Stand-in for UnityEngine's CharacterController and CollisionFlags: an upright capsule's box moved axis by axis against solid boxes.
namespace UnityEngine
{
	public enum CollisionFlags
	{
		None = 0,
		Sides = 1,
		Above = 2,
		Below = 4,
	}

	public class CharacterController : Collider
	{
		public Vector3 center;
		public float radius = 0.5f;
		public float height = 2f;

		public CollisionFlags collisionFlags { get; private set; }
		public bool isGrounded { get { return (collisionFlags & CollisionFlags.Below) != 0; } }
		public Vector3 velocity { get; private set; }

		internal override Vector3 Center { get { return center; } }
		internal override Vector3 Half(Vector3 s) { return CapsuleHalf(radius, height, 1, s); }

		// Moves by motion, up or down first, then x, then z, each stopping a skin short of a solid box.
		public CollisionFlags Move(Vector3 motion)
		{
			if (!Live)
			{
				return CollisionFlags.None;
			}
			CollisionFlags flags = CollisionFlags.None;
			Vector3 moved = Physics.Sweep(GetBox(), motion, Physics.Solids(transform), out bool[] blocked);
			if (blocked[1])
			{
				flags |= motion.y < 0f ? CollisionFlags.Below : CollisionFlags.Above;
			}
			if (blocked[0] || blocked[2])
			{
				flags |= CollisionFlags.Sides;
			}
			transform.position += moved;
			collisionFlags = flags;
			velocity = Time.deltaTime > 0f ? moved / Time.deltaTime : Vector3.zero;
			return flags;
		}
	}
}
