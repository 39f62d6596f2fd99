// Stand-in for UnityEngine's Collider, BoxCollider, SphereCollider and CapsuleCollider: each is an axis-aligned box (rotation ignored).
namespace UnityEngine
{
	/// <summary>
	/// Every collider here is an axis-aligned box built from its center and its half size at the
	/// absolute lossy scale, and bounds, Raycast and ClosestPointOnBounds all use that box; Unity
	/// keeps rotation and true sphere and capsule shapes.
	/// </summary>
	public class Collider : Component
	{
		public bool enabled = true;
		public bool isTrigger;

		public Bounds bounds
		{
			get
			{
				Box b = GetBox();
				return new Bounds((b.min + b.max) * 0.5f, b.max - b.min);
			}
		}

		public Rigidbody attachedRigidbody { get { return GetComponentInParent<Rigidbody>(); } }

		// Live when enabled on an active, undestroyed object.
		internal bool Live { get { return this != null && enabled && gameObject.activeInHierarchy; } }

		internal virtual Vector3 Center { get { return Vector3.zero; } }

		// Half the box's size for the given (absolute) scale.
		internal virtual Vector3 Half(Vector3 scale) { return Vector3.zero; }

		internal Box GetBox()
		{
			Vector3 s = transform.lossyScale;
			Vector3 abs = new Vector3(Mathf.Abs(s.x), Mathf.Abs(s.y), Mathf.Abs(s.z));
			return new Box(transform.position + Vector3.Scale(Center, s), Half(abs));
		}

		public bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance)
		{
			hitInfo = default(RaycastHit);
			float d;
			Vector3 n;
			Vector3 dir = ray.direction.normalized;
			if (!Live || !GetBox().Ray(ray.origin, dir, out d, out n) || d > maxDistance)
			{
				return false;
			}
			hitInfo = Physics.Hit(this, ray.origin + dir * d, n, d);
			return true;
		}

		public Vector3 ClosestPointOnBounds(Vector3 position)
		{
			Box b = GetBox();
			return new Vector3(Mathf.Clamp(position.x, b.min.x, b.max.x), Mathf.Clamp(position.y, b.min.y, b.max.y), Mathf.Clamp(position.z, b.min.z, b.max.z));
		}

		// Half size of a capsule lying along axis dir (0 x, 1 y, 2 z): radius across, half the height (at least the radius) along.
		internal static Vector3 CapsuleHalf(float radius, float height, int dir, Vector3 s)
		{
			float r = radius * Mathf.Max(s[(dir + 1) % 3], s[(dir + 2) % 3]);
			Vector3 half = new Vector3(r, r, r);
			half[dir] = Mathf.Max(height * s[dir] * 0.5f, r);
			return half;
		}
	}

	public class BoxCollider : Collider
	{
		public Vector3 center;
		public Vector3 size = Vector3.one;

		internal override Vector3 Center { get { return center; } }
		internal override Vector3 Half(Vector3 s) { return new Vector3(Mathf.Abs(size.x) * s.x, Mathf.Abs(size.y) * s.y, Mathf.Abs(size.z) * s.z) * 0.5f; }
	}

	public class SphereCollider : Collider
	{
		public Vector3 center;
		public float radius = 0.5f;

		internal override Vector3 Center { get { return center; } }
		internal override Vector3 Half(Vector3 s)
		{
			// This is a cube around the sphere, so rays through its corners hit here though they
			// miss in Unity.
			float r = radius * Mathf.Max(s.x, Mathf.Max(s.y, s.z));
			return new Vector3(r, r, r);
		}
	}

	public class CapsuleCollider : Collider
	{
		public Vector3 center;
		public float radius = 0.5f;
		public float height = 2f;
		public int direction = 1;

		internal override Vector3 Center { get { return center; } }
		internal override Vector3 Half(Vector3 s) { return CapsuleHalf(radius, height, direction, s); }
	}
}
