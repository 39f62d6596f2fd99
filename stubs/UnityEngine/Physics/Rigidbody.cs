// Stand-in for UnityEngine's Rigidbody: each physics step moves its object by velocity, with gravity, stopping on solid boxes.
namespace UnityEngine
{
	public class Rigidbody : Component
	{
		public Vector3 velocity;
		public bool useGravity = true;
		public bool isKinematic;

		internal void Step(float dt)
		{
			if (isKinematic)
			{
				return;
			}
			if (useGravity)
			{
				velocity += Physics.gravity * dt;
			}
			Vector3 moved = Physics.Sweep(BodyBox(), velocity * dt, Physics.Solids(transform), out bool[] blocked);
			// Landing on a solid box brings it to rest.
			velocity = blocked[1] && velocity.y < 0f ? Vector3.zero : new Vector3(blocked[0] ? 0f : velocity.x, blocked[1] ? 0f : velocity.y, blocked[2] ? 0f : velocity.z);
			transform.position += moved;
		}

		// The union of its object's enabled solid colliders; without one, a point at its position.
		Box BodyBox()
		{
			Box box = new Box(transform.position, Vector3.zero);
			bool any = false;
			foreach (Collider c in GetComponents<Collider>())
			{
				if (c.enabled && !c.isTrigger)
				{
					box = any ? box.Union(c.GetBox()) : c.GetBox();
					any = true;
				}
			}
			return box;
		}
	}
}
