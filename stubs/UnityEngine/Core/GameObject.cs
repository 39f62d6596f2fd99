// Stand-in for UnityEngine.GameObject: components, active state, tag and layer, Find, SendMessage.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public sealed class GameObject : Object
	{
		internal readonly List<Component> m_Components = new List<Component>();
		internal bool m_Active = true, m_Persistent;
		Transform m_Transform;

		/// <summary>
		/// Any int is kept here; Unity accepts only layers 0 to 31.
		/// </summary>
		public int layer;
		/// <summary>
		/// Any string is taken here; Unity throws for a tag that is not defined.
		/// </summary>
		public string tag = "Untagged";

		public GameObject() : this(typeof(Transform), "New Game Object")
		{
		}

		public GameObject(string name) : this(typeof(Transform), name)
		{
		}

		public GameObject(string name, params Type[] components) : this(typeof(Transform), name)
		{
			Array.ForEach(components, c => AddComponent(c));
		}

		internal GameObject(Type transformType, string name)
		{
			this.name = name;
			Host.objects.Add(this);
			Attach((Transform)Activator.CreateInstance(transformType, true));
		}

		/// <summary>Puts the component on this object (a Transform replaces the old one at index 0) and into the host's list.</summary>
		internal void Attach(Component c)
		{
			c.m_GameObject = this;
			if (c is Transform t)
			{
				if (m_Transform != null)
				{
					m_Components.Remove(m_Transform);
				}
				m_Transform = t;
				m_Components.Insert(0, t);
			}
			else
			{
				m_Components.Add(c);
			}
			Host.components.Add(c);
		}

		public Transform transform => m_Transform;
		public GameObject gameObject => this;
		public bool activeSelf => m_Active;
		public bool activeInHierarchy => !m_Destroyed && m_Active && (m_Transform.parent == null || m_Transform.parent.gameObject.activeInHierarchy);
		public bool CompareTag(string tag) => this.tag == tag;

		public void SetActive(bool value)
		{
			if (m_Active != value)
			{
				m_Active = value;
				Host.RefreshTree(this);
			}
		}

		public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

		/// <summary>Adds missing concrete [RequireComponent] types first; a Transform type swaps the object's Transform; runs Added, then Awake/OnEnable when active (not while a scene is built).</summary>
		public Component AddComponent(Type type)
		{
			if (typeof(Transform).IsAssignableFrom(type))
			{
				return Host.SwapTransform(this, type);
			}
			if (type.IsDefined(typeof(DisallowMultipleComponent), true) && GetComponent(type) != null)
			{
				Debug.LogError("Can't add component " + type.Name + " to " + name + ": it allows only one.");
				return null;
			}
			foreach (RequireComponent r in type.GetCustomAttributes(typeof(RequireComponent), true))
			{
				if (!r.m_Type0.IsAbstract && GetComponent(r.m_Type0) == null)
				{
					AddComponent(r.m_Type0);
				}
			}
			Component c = (Component)Activator.CreateInstance(type, true);
			Attach(c);
			c.Added();
			Host.Refresh(c);
			return c;
		}

		public T GetComponent<T>()
		{
			foreach (Component c in m_Components)
			{
				if (c is T t && !c.m_Destroyed)
				{
					return t;
				}
			}
			return default(T);
		}

		public Component GetComponent(Type type) => m_Components.Find(c => type.IsInstanceOfType(c) && !c.m_Destroyed);

		public T[] GetComponents<T>()
		{
			List<T> list = new List<T>();
			Collect(list, false, false);
			return list.ToArray();
		}

		public T GetComponentInChildren<T>()
		{
			T[] all = GetComponentsInChildren<T>();
			return all.Length > 0 ? all[0] : default(T);
		}

		/// <summary>This object's and its children's, skipping inactive children unless asked.</summary>
		public T[] GetComponentsInChildren<T>(bool includeInactive = false)
		{
			List<T> list = new List<T>();
			Collect(list, true, includeInactive);
			return list.ToArray();
		}

		/// <summary>
		/// The object's own components are always taken, even when it is inactive; Unity's
		/// GetComponentInChildren and GetComponentsInChildren skip an inactive object unless
		/// includeInactive is set.
		/// </summary>
		void Collect<T>(List<T> list, bool children, bool includeInactive)
		{
			foreach (Component c in m_Components)
			{
				if (c is T t && !c.m_Destroyed)
				{
					list.Add(t);
				}
			}
			foreach (Transform child in children ? m_Transform.m_Children : new List<Transform>())
			{
				if (includeInactive || child.gameObject.m_Active)
				{
					child.gameObject.Collect(list, true, includeInactive);
				}
			}
		}

		/// <summary>
		/// Searches inactive objects too; Unity's GetComponentInParent skips them by default.
		/// </summary>
		public T GetComponentInParent<T>()
		{
			for (Transform t = m_Transform; t != null; t = t.parent)
			{
				T c = t.gameObject.GetComponent<T>();
				if (c != null)
				{
					return c;
				}
			}
			return default(T);
		}

		public void SendMessage(string methodName, object value) => Host.Send(this, methodName, value, true, SendMessageOptions.RequireReceiver);
		public void SendMessage(string methodName, SendMessageOptions options) => Host.Send(this, methodName, null, false, options);
		public void SendMessage(string methodName, object value, SendMessageOptions options) => Host.Send(this, methodName, value, true, options);

		/// <summary>The first active object of that name.</summary>
		public static GameObject Find(string name) => Host.objects.Find(go => go.name == name && go.activeInHierarchy);
	}
}
