// Stand-in for UnityEngine's Component and Behaviour: the object they sit on, GetComponent*, enabled.
namespace UnityEngine
{
	public class Component : Object
	{
		internal GameObject m_GameObject;
		internal bool m_Awoken, m_On, m_Started;

		public GameObject gameObject => m_GameObject;
		public Transform transform => m_GameObject.transform;

		public override string name
		{
			get { return m_GameObject.name; }
			set { m_GameObject.name = value; }
		}

		public string tag
		{
			get { return m_GameObject.tag; }
			set { m_GameObject.tag = value; }
		}

		/// <summary>Called by AddComponent right after it creates the component, before Awake.</summary>
		internal virtual void Added()
		{
		}

		/// <summary>Whether the lifecycle counts this component as enabled.</summary>
		internal virtual bool IsEnabled => true;

		public bool CompareTag(string tag) => m_GameObject.tag == tag;

		public T GetComponent<T>() => m_GameObject.GetComponent<T>();
		public T[] GetComponents<T>() => m_GameObject.GetComponents<T>();
		public T GetComponentInChildren<T>() => m_GameObject.GetComponentInChildren<T>();
		public T[] GetComponentsInChildren<T>(bool includeInactive = false) => m_GameObject.GetComponentsInChildren<T>(includeInactive);
		public T GetComponentInParent<T>() => m_GameObject.GetComponentInParent<T>();
	}

	public class Behaviour : Component
	{
		bool m_Enabled = true;

		public bool enabled
		{
			get { return m_Enabled; }
			set
			{
				if (m_Enabled != value)
				{
					m_Enabled = value;
					Host.Refresh(this);
				}
			}
		}

		public bool isActiveAndEnabled => m_Enabled && m_GameObject != null && m_GameObject.activeInHierarchy;
		internal override bool IsEnabled => m_Enabled;
	}
}
