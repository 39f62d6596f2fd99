// Stand-in for UnityEngine.Object: names, instance ids, "destroyed == null", Instantiate, Destroy, DontDestroyOnLoad, FindObjectOfType(s).
using System.Linq;

namespace UnityEngine
{
	public class Object
	{
		static int nextId;
		readonly int m_Id = ++nextId;
		string m_Name = "";
		internal bool m_Destroyed;
		internal bool m_DestroyQueued;

		public virtual string name
		{
			get { return m_Name; }
			set { m_Name = value; }
		}

		public int GetInstanceID() => m_Id;

		static bool Dead(Object o) => ReferenceEquals(o, null) || o.m_Destroyed;

		public static bool operator ==(Object a, Object b)
		{
			bool an = Dead(a), bn = Dead(b);
			if (an || bn)
			{
				return an && bn;
			}
			return ReferenceEquals(a, b);
		}

		public static bool operator !=(Object a, Object b) => !(a == b);

		public static implicit operator bool(Object o) => !Dead(o);

		public override bool Equals(object other) => ReferenceEquals(this, other) || (other == null && m_Destroyed);

		public override int GetHashCode() => m_Id;

		public override string ToString() => name + " (" + GetType().FullName + ")";

		public static void Destroy(Object obj)
		{
			if (!Dead(obj) && !obj.m_DestroyQueued)
			{
				obj.m_DestroyQueued = true;
				Host.destroyQueue.Add(obj);
			}
		}

		public static void DontDestroyOnLoad(Object target)
		{
			GameObject go = target as GameObject ?? (target as Component)?.gameObject;
			if (go != null)
			{
				go.transform.root.gameObject.m_Persistent = true;
			}
		}

		/// <summary>Clones the whole hierarchy and its components' fields; references inside it point at the clone's parts.</summary>
		public static T Instantiate<T>(T original) where T : Object => (T)Host.Clone(original);

		/// <summary>The first component of that type (or interface) on an active object, in creation order.</summary>
		public static T FindObjectOfType<T>() where T : Object
		{
			T[] all = FindObjectsOfType<T>();
			return all.Length > 0 ? all[0] : null;
		}

		public static T[] FindObjectsOfType<T>() where T : Object => Host.Live<Component>().OfType<T>().ToArray();
	}
}
