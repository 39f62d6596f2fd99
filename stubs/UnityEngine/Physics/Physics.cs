// Stand-in for UnityEngine's Physics: ray and line casts on collider boxes, gravity, and the step that moves rigidbodies and sends trigger messages.
using System.Collections.Generic;

namespace UnityEngine
{
	public enum QueryTriggerInteraction
	{
		UseGlobal,
		Ignore,
		Collide,
	}

	public static partial class Physics
	{
		public const int DefaultRaycastLayers = ~(1 << 2);
		public static Vector3 gravity = Default;

		static readonly Vector3 Default = new Vector3(0f, -9.81f, 0f);
		static readonly int[] Axes = { 1, 0, 2 };
		// Trigger pairs touching at the last step, by their instance ids.
		static Dictionary<long, Collider[]> pairs = new Dictionary<long, Collider[]>();

		public static bool Raycast(Vector3 origin, Vector3 direction, float maxDistance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers, QueryTriggerInteraction queryTriggerInteraction = QueryTriggerInteraction.UseGlobal)
		{
			return Cast(origin, direction, maxDistance, layerMask, queryTriggerInteraction, out _);
		}

		public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers, QueryTriggerInteraction queryTriggerInteraction = QueryTriggerInteraction.UseGlobal)
		{
			return Cast(origin, direction, maxDistance, layerMask, queryTriggerInteraction, out hitInfo);
		}

		public static bool Raycast(Ray ray, float maxDistance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers, QueryTriggerInteraction queryTriggerInteraction = QueryTriggerInteraction.UseGlobal)
		{
			return Cast(ray.origin, ray.direction, maxDistance, layerMask, queryTriggerInteraction, out _);
		}

		public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers, QueryTriggerInteraction queryTriggerInteraction = QueryTriggerInteraction.UseGlobal)
		{
			return Cast(ray.origin, ray.direction, maxDistance, layerMask, queryTriggerInteraction, out hitInfo);
		}

		public static bool Linecast(Vector3 start, Vector3 end, int layerMask = DefaultRaycastLayers, QueryTriggerInteraction queryTriggerInteraction = QueryTriggerInteraction.UseGlobal)
		{
			return Cast(start, end - start, (end - start).magnitude, layerMask, queryTriggerInteraction, out _);
		}

		public static bool Linecast(Vector3 start, Vector3 end, out RaycastHit hitInfo, int layerMask = DefaultRaycastLayers, QueryTriggerInteraction queryTriggerInteraction = QueryTriggerInteraction.UseGlobal)
		{
			return Cast(start, end - start, (end - start).magnitude, layerMask, queryTriggerInteraction, out hitInfo);
		}

		// The nearest box hit within maxDistance (the first made on a tie); a ray starting inside a box hits it at 0.
		static bool Cast(Vector3 origin, Vector3 direction, float maxDistance, int layerMask, QueryTriggerInteraction query, out RaycastHit hitInfo)
		{
			hitInfo = default(RaycastHit);
			if (direction.magnitude == 0f)
			{
				return false;
			}
			Vector3 dir = direction.normalized, normal = Vector3.zero;
			Collider found = null;
			float best = 0f;
			foreach (Collider c in Host.Live<Collider>())
			{
				if (c.enabled && !(c.isTrigger && query == QueryTriggerInteraction.Ignore) && (layerMask & (1 << c.gameObject.layer)) != 0
					&& c.GetBox().Ray(origin, dir, out float d, out Vector3 n) && d <= maxDistance && (found == null || d < best))
				{
					found = c;
					best = d;
					normal = n;
				}
			}
			if (found == null)
			{
				return false;
			}
			hitInfo = Hit(found, origin + dir * best, normal, best);
			return true;
		}

		internal static RaycastHit Hit(Collider c, Vector3 point, Vector3 normal, float distance)
		{
			return new RaycastHit { point = point, normal = normal, distance = distance, collider = c };
		}

		// Boxes of the enabled solid colliders of active objects, but for self's and its children's.
		internal static List<Box> Solids(Transform self)
		{
			List<Box> list = new List<Box>();
			foreach (Collider c in Host.Live<Collider>())
			{
				if (c.enabled && !c.isTrigger && !Under(c.transform, self))
				{
					list.Add(c.GetBox());
				}
			}
			return list;
		}

		static bool Under(Transform t, Transform self)
		{
			for (; t != null; t = t.parent)
			{
				if (t == self)
				{
					return true;
				}
			}
			return false;
		}

		// Moves box by motion axis by axis (y, x, z), each stopping a skin short of the solids ahead; boxes already overlapped don't block.
		internal static Vector3 Sweep(Box box, Vector3 motion, List<Box> solids, out bool[] blocked)
		{
			blocked = new bool[3];
			Vector3 moved = Vector3.zero;
			foreach (int axis in Axes)
			{
				float d = motion[axis];
				foreach (Box s in solids)
				{
					float gap = d > 0f ? s.min[axis] - box.max[axis] : box.min[axis] - s.max[axis];
					if (d != 0f && gap >= -Box.Skin * 0.5f && Mathf.Abs(d) > gap - Box.Skin && box.Across(s, axis))
					{
						d = Mathf.Sign(d) * Mathf.Max(0f, gap - Box.Skin);
						blocked[axis] = true;
					}
				}
				moved[axis] = d;
				box.min[axis] += d;
				box.max[axis] += d;
			}
			return moved;
		}

		static partial void OnStep()
		{
			foreach (Rigidbody body in Host.Live<Rigidbody>())
			{
				body.Step(Time.deltaTime);
			}
			Triggers();
		}

		static partial void OnClear()
		{
			pairs.Clear();
			gravity = Default;
		}

		// Enter for a pair of which one is a trigger that begins to touch, Stay while it does, Exit (to the undestroyed) when it stops.
		static void Triggers()
		{
			List<Collider> on = Host.Live<Collider>().FindAll(c => c.enabled);
			List<Box> boxes = on.ConvertAll(c => c.GetBox());
			Dictionary<long, Collider[]> last = pairs;
			List<long> touching = new List<long>();
			pairs = new Dictionary<long, Collider[]>();
			for (int i = 0; i < on.Count; i++)
			{
				for (int j = i + 1; j < on.Count; j++)
				{
					if ((on[i].isTrigger || on[j].isTrigger) && on[i].gameObject != on[j].gameObject && boxes[i].Touches(boxes[j]))
					{
						long key = Key(on[i], on[j]);
						touching.Add(key);
						pairs[key] = new[] { on[i], on[j] };
					}
				}
			}
			foreach (long key in touching)
			{
				Collider[] p = pairs[key];
				bool stay = last.ContainsKey(key);
				if (!p[0].Live || !p[1].Live)
				{
					// Gone during this step's messages: a new pair is forgotten, an old one ends at the next step.
					if (!stay)
					{
						pairs.Remove(key);
					}
					continue;
				}
				string message = stay ? "OnTriggerStay" : "OnTriggerEnter";
				p[0].gameObject.SendMessage(message, p[1], SendMessageOptions.DontRequireReceiver);
				if (p[0].Live && p[1].Live)
				{
					p[1].gameObject.SendMessage(message, p[0], SendMessageOptions.DontRequireReceiver);
				}
			}
			foreach (KeyValuePair<long, Collider[]> old in last)
			{
				if (!pairs.ContainsKey(old.Key))
				{
					for (int k = 0; k < 2; k++)
					{
						if (old.Value[k] != null)
						{
							old.Value[k].gameObject.SendMessage("OnTriggerExit", old.Value[1 - k], SendMessageOptions.DontRequireReceiver);
						}
					}
				}
			}
		}

		static long Key(Collider a, Collider b)
		{
			int x = a.GetInstanceID(), y = b.GetInstanceID();
			return ((long)Mathf.Min(x, y) << 32) | (uint)Mathf.Max(x, y);
		}
	}

	// An axis-aligned box, with the small helpers the physics share.
	internal struct Box
	{
		public const float Skin = 0.001f;
		public Vector3 min, max;

		public Box(Vector3 center, Vector3 half)
		{
			min = center - half;
			max = center + half;
		}

		// Overlapping on an axis by more than margin.
		bool On(Box o, int axis, float margin)
		{
			return min[axis] < o.max[axis] - margin && o.min[axis] < max[axis] - margin;
		}

		// Overlapping on the two axes other than axis (a box resting a skin away isn't).
		public bool Across(Box o, int axis)
		{
			return On(o, (axis + 1) % 3, Skin * 0.5f) && On(o, (axis + 2) % 3, Skin * 0.5f);
		}

		// Overlapping, or nearer than two skins, so a body resting on a box touches it.
		public bool Touches(Box o)
		{
			return On(o, 0, -2f * Skin) && On(o, 1, -2f * Skin) && On(o, 2, -2f * Skin);
		}

		public Box Union(Box o)
		{
			return new Box { min = Vector3.Min(min, o.min), max = Vector3.Max(max, o.max) };
		}

		// Distance along dir (normalized) to the box and the normal of the face entered (slab test); from inside, 0 and -dir.
		public bool Ray(Vector3 o, Vector3 dir, out float dist, out Vector3 normal)
		{
			float near = float.NegativeInfinity, far = float.PositiveInfinity;
			int face = 0;
			dist = 0f;
			normal = -dir;
			for (int i = 0; i < 3; i++)
			{
				float oi = o[i], di = dir[i];
				if (di == 0f)
				{
					if (oi < min[i] || oi > max[i])
					{
						return false;
					}
					continue;
				}
				float t1 = (min[i] - oi) / di, t2 = (max[i] - oi) / di;
				if (Mathf.Min(t1, t2) > near)
				{
					near = Mathf.Min(t1, t2);
					face = i;
				}
				far = Mathf.Min(far, Mathf.Max(t1, t2));
			}
			if (near > far || far < 0f)
			{
				return false;
			}
			if (near > 0f)
			{
				dist = near;
				normal = Vector3.zero;
				normal[face] = dir[face] > 0f ? -1f : 1f;
			}
			return true;
		}
	}
}
