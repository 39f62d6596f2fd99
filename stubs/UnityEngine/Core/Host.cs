// The engine's side of the stand-in (Unity's player loop): frames, keys, mouse, scene builders, lifecycle, messages, coroutines, destroy and Instantiate.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
	public static class Host
	{
		internal static readonly List<GameObject> objects = new List<GameObject>();
		internal static readonly List<Component> components = new List<Component>();
		internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
		internal static readonly List<Object> destroyQueue = new List<Object>();
		static readonly Dictionary<string, Action> builders = new Dictionary<string, Action>();
		internal static string pendingScene, activeScene = "";
		internal static int building;
		internal static bool quit;

		public static Vector3 MousePosition { get; set; }
		public static bool Quit => quit;
		public static int FrameCount => Time.frames;

		/// <summary>Destroys every object (DontDestroyOnLoad ones too; OnDisable and OnDestroy run), then sets the clock, keys, mouse, screen, quality, PlayerPrefs and physics back to the start. Builders stay.</summary>
		public static void Reset()
		{
			foreach (GameObject go in objects.ToArray())
			{
				if (go.transform.parent == null)
				{
					DestroyNow(go);
				}
			}
			destroyQueue.ForEach(o => o.m_Destroyed = true);
			objects.Clear();
			components.Clear();
			coroutines.Clear();
			destroyQueue.Clear();
			pendingScene = null;
			activeScene = "";
			building = 0;
			quit = false;
			MousePosition = Vector3.zero;
			Time.Reset();
			Input.Reset();
			Screen.SetResolution(1280, 720, false);
			QualitySettings.Reset();
			GUI.depth = 0;
			GUI.color = Color.white;
			PlayerPrefs.Load();
			Random.Reseed();
			SceneManager.ClearListeners();
			Physics.Clear();
		}

		public static void RegisterScene(string name, Action build)
		{
			builders[name] = build;
		}

		/// <summary>Loads now: the scene's objects go, the builder runs, OnValidate on its components, then Awake/OnEnable in creation order, then activeSceneChanged.</summary>
		public static void LoadScene(string name)
		{
			pendingScene = null;
			if (!builders.TryGetValue(name, out Action build))
			{
				Debug.LogError("Scene '" + name + "' couldn't be loaded: no builder is registered under that name.");
				return;
			}
			foreach (GameObject go in objects.ToArray())
			{
				if (go.transform.parent == null && !go.m_Persistent)
				{
					DestroyNow(go);
				}
			}
			Sweep();
			Scene old = SceneManager.GetActiveScene();
			activeScene = name;
			Time.sinceLoad = 0;
			int first = components.Count;
			building++;
			try
			{
				build();
			}
			finally
			{
				building--;
			}
			int last = components.Count;
			for (int i = first; i < last; i++)
			{
				if (!components[i].m_Destroyed)
				{
					Call(components[i], "OnValidate");
				}
			}
			for (int i = first; i < last; i++)
			{
				Refresh(components[i]);
			}
			SceneManager.Raise(old, SceneManager.GetActiveScene());
			Flush();
		}

		/// <summary>Keys held from the next frame on.</summary>
		public static void Hold(params KeyCode[] keys) => Input.held.UnionWith(keys);

		/// <summary>Releases the keys given, or all when none is given.</summary>
		public static void Release(params KeyCode[] keys)
		{
			if (keys == null || keys.Length == 0)
			{
				Input.held.Clear();
			}
			else
			{
				Input.held.ExceptWith(keys);
			}
		}

		public static void SetKeys(IEnumerable<KeyCode> keys)
		{
			Input.held.Clear();
			Input.held.UnionWith(keys);
		}

		/// <summary>Runs frames in ENGINE.md's order; none once the application quit.</summary>
		public static void Step(int frames = 1)
		{
			for (int f = 0; f < frames && !quit; f++)
			{
				Time.Advance();
				Input.Edges();
				for (int i = 0; i < components.Count; i++)
				{
					Component c = components[i];
					if (c.m_On && !c.m_Started && c.gameObject.activeInHierarchy)
					{
						c.m_Started = true;
						if (Call(c, "Start") is IEnumerator e && c is MonoBehaviour mb)
						{
							mb.StartCoroutine(e);
						}
					}
				}
				if (Time.timeScale > 0f)
				{
					Phase("FixedUpdate", null);
					Physics.Step();
				}
				Phase("Update", null);
				RunCoroutines();
				Animator.StepAll();
				AudioSource.StepAll();
				Phase("LateUpdate", null);
				List<Camera> cams = Camera.Enabled();
				cams.Sort((a, b) => a.depth.CompareTo(b.depth));
				cams.ForEach(cam => Phase("OnPreCull", cam.gameObject));
				Phase("OnGUI", null);
				Flush();
				if (pendingScene != null)
				{
					LoadScene(pendingScene);
				}
			}
		}

		/// <summary>Sends the message to every started, enabled component of an active object (or of the one object given).</summary>
		static void Phase(string message, GameObject only)
		{
			List<Component> list = only == null ? components : new List<Component>(only.m_Components);
			int n = list.Count;
			for (int i = 0; i < n; i++)
			{
				Component c = list[i];
				if (c.m_On && c.m_Started && !c.m_Destroyed && c.gameObject.activeInHierarchy)
				{
					Call(c, message);
				}
			}
		}

		/// <summary>Destroys what Destroy queued, and what their OnDisable/OnDestroy queue.</summary>
		static void Flush()
		{
			while (destroyQueue.Count > 0)
			{
				Object[] list = destroyQueue.ToArray();
				destroyQueue.Clear();
				Array.ForEach(list, DestroyNow);
			}
			Sweep();
		}

		static void Sweep()
		{
			objects.RemoveAll(o => o.m_Destroyed);
			components.RemoveAll(c => c.m_Destroyed);
			coroutines.RemoveAll(c => c.m_Done);
		}

		/// <summary>Components of type T on objects active in the hierarchy and not destroyed, in creation order. Callers check enabled.</summary>
		internal static List<T> Live<T>() where T : Component
		{
			List<T> list = new List<T>();
			foreach (Component c in components)
			{
				if (c is T t && !c.m_Destroyed && c.gameObject.activeInHierarchy)
				{
					list.Add(t);
				}
			}
			return list;
		}

		// ---- lifecycle ----

		/// <summary>Brings a component's Awake / OnEnable / OnDisable up to date with its object and enabled flag; while a scene or clone is built, new ones wait.</summary>
		internal static void Refresh(Component c)
		{
			if (c.m_Destroyed || (building > 0 && !c.m_Awoken))
			{
				return;
			}
			if (!c.gameObject.activeInHierarchy)
			{
				Disable(c);
				return;
			}
			if (!c.m_Awoken)
			{
				c.m_Awoken = true;
				Call(c, "Awake");
				if (c.m_Destroyed || !c.gameObject.activeInHierarchy)
				{
					return;
				}
			}
			if (c.IsEnabled != c.m_On)
			{
				c.m_On = c.IsEnabled;
				Call(c, c.m_On ? "OnEnable" : "OnDisable");
			}
		}

		static void Disable(Component c)
		{
			if (c.m_On)
			{
				c.m_On = false;
				Call(c, "OnDisable");
			}
			if (c is MonoBehaviour mb)
			{
				StopCoroutines(mb);
			}
		}

		internal static void RefreshTree(GameObject go)
		{
			Array.ForEach(go.m_Components.ToArray(), Refresh);
			Array.ForEach(go.transform.m_Children.ToArray(), t => RefreshTree(t.gameObject));
		}

		internal static void DestroyNow(Object o)
		{
			if (ReferenceEquals(o, null) || o.m_Destroyed)
			{
				return;
			}
			List<Component> all = new List<Component>();
			GameObject go = o as GameObject ?? (o as Transform)?.gameObject;
			if (go != null)
			{
				Gather(go, all);
			}
			else if (o is Component one)
			{
				all.Add(one);
			}
			all.ForEach(Disable);
			all.FindAll(c => c.m_Awoken).ForEach(c => Call(c, "OnDestroy"));
			go?.transform.SetParentRaw(null);
			foreach (Component c in all)
			{
				c.m_Destroyed = true;
				c.gameObject.m_Destroyed |= c is Transform;
				if (go == null)
				{
					c.gameObject.m_Components.Remove(c);
				}
			}
			o.m_Destroyed = true;
		}

		static void Gather(GameObject go, List<Component> list)
		{
			list.AddRange(go.m_Components);
			go.transform.m_Children.ForEach(t => Gather(t.gameObject, list));
		}

		// ---- messages ----

		const BindingFlags Any = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
		static readonly Dictionary<(Type, string), List<MethodInfo>> methods = new Dictionary<(Type, string), List<MethodInfo>>();

		/// <summary>Methods of that name, of any access, up the class hierarchy, taking at most one parameter; most derived first, parameterless first.</summary>
		static List<MethodInfo> Methods(Type type, string name)
		{
			if (!methods.TryGetValue((type, name), out List<MethodInfo> list))
			{
				list = new List<MethodInfo>();
				for (Type t = type; t != null && t != typeof(object); t = t.BaseType)
				{
					foreach (MethodInfo m in t.GetMethods(Any))
					{
						if (m.Name == name && m.GetParameters().Length <= 1 && !m.IsGenericMethodDefinition)
						{
							list.Add(m);
						}
					}
				}
				list = list.OrderBy(m => m.GetParameters().Length).ToList();
				methods[(type, name)] = list;
			}
			return list;
		}

		/// <summary>Calls the component's parameterless method of that name, if it has one, and returns its result.</summary>
		internal static object Call(Component c, string name)
		{
			List<MethodInfo> list = Methods(c.GetType(), name);
			return list.Count > 0 && list[0].GetParameters().Length == 0 ? Invoke(list[0], c, null) : null;
		}

		static object Invoke(MethodInfo m, object target, object[] args)
		{
			try
			{
				return m.Invoke(target, args);
			}
			catch (TargetInvocationException e)
			{
				Exception x = e.InnerException ?? e;
				Debug.LogError(x.GetType().Name + ": " + x.Message + " (in " + m.DeclaringType.Name + "." + m.Name + ")\n" + x.StackTrace);
				return null;
			}
		}

		/// <summary>SendMessage: on every MonoBehaviour of the object, enabled or not, the method of that name that takes the value, else one that takes nothing.</summary>
		internal static void Send(GameObject go, string name, object value, bool hasValue, SendMessageOptions options)
		{
			bool received = false;
			foreach (Component c in go.m_Components.ToArray())
			{
				if (!(c is MonoBehaviour) || c.m_Destroyed)
				{
					continue;
				}
				List<MethodInfo> list = Methods(c.GetType(), name);
				MethodInfo pick = list.Find(m => m.GetParameters().Length == 1 && hasValue && (value == null ? !m.GetParameters()[0].ParameterType.IsValueType : m.GetParameters()[0].ParameterType.IsInstanceOfType(value)));
				pick = pick ?? (list.Count > 0 ? list[0] : null);
				if (pick == null)
				{
					continue;
				}
				received = true;
				ParameterInfo[] ps = pick.GetParameters();
				object arg = ps.Length == 0 ? null : hasValue && pick.GetParameters()[0].ParameterType.IsInstanceOfType(value) ? value : ps[0].HasDefaultValue ? ps[0].DefaultValue : null;
				if (ps.Length == 1 && arg == null && ps[0].ParameterType.IsValueType)
				{
					arg = Activator.CreateInstance(ps[0].ParameterType);
				}
				Invoke(pick, c, ps.Length == 0 ? null : new[] { arg });
			}
			if (!received && options == SendMessageOptions.RequireReceiver)
			{
				Debug.LogError("SendMessage " + name + " has no receiver!");
			}
		}

		// ---- coroutines ----

		/// <summary>Runs the coroutine to its next yield and records what it waits for: null a frame, WaitForSeconds scaled time, a Coroutine (or IEnumerator) its end.</summary>
		internal static void Advance(Coroutine co)
		{
			bool more = false;
			try
			{
				more = co.m_Routine.MoveNext();
			}
			catch (Exception e)
			{
				Debug.LogError(e.GetType().Name + ": " + e.Message + " (in a coroutine of " + co.m_Owner.GetType().Name + ")\n" + e.StackTrace);
			}
			if (co.m_Done)
			{
				return;
			}
			if (!more)
			{
				co.m_Done = true;
				Coroutine parent = co.m_Parent;
				if (parent != null && !parent.m_Done && parent.m_WaitingOn == co)
				{
					parent.m_WaitingOn = null;
					Advance(parent);
				}
				return;
			}
			object y = co.m_Routine.Current;
			co.m_ResumeFrame = Time.frames + 1;
			co.m_WakeTime = double.NegativeInfinity;
			if (y is IEnumerator nested)
			{
				y = co.m_Owner.StartCoroutine(nested);
			}
			if (y is WaitForSeconds w)
			{
				co.m_WakeTime = Time.t + w.m_Seconds;
			}
			else if (y is Coroutine child && !child.m_Done)
			{
				co.m_WaitingOn = child;
				child.m_Parent = co;
			}
		}

		static void RunCoroutines()
		{
			int n = coroutines.Count;
			for (int i = 0; i < n; i++)
			{
				Coroutine co = coroutines[i];
				if (!co.m_Done && co.m_WaitingOn == null && Time.frames >= co.m_ResumeFrame && Time.t >= co.m_WakeTime - 1e-6)
				{
					Advance(co);
				}
			}
			coroutines.RemoveAll(c => c.m_Done);
		}

		internal static void StopCoroutines(MonoBehaviour owner)
		{
			coroutines.ForEach(co => co.m_Done |= ReferenceEquals(co.m_Owner, owner));
		}

		// ---- RectTransform swap and Instantiate ----

		/// <summary>Swaps the object's Transform for one of the given type in place, keeping parent, children and local pose.</summary>
		internal static Transform SwapTransform(GameObject go, Type type)
		{
			Transform old = go.transform;
			if (type.IsInstanceOfType(old))
			{
				return old;
			}
			Transform t = (Transform)Activator.CreateInstance(type, true);
			t.localPosition = old.localPosition;
			t.localRotation = old.localRotation;
			t.localScale = old.localScale;
			t.m_Parent = old.m_Parent;
			if (old.m_Parent != null)
			{
				old.m_Parent.m_Children[old.m_Parent.m_Children.IndexOf(old)] = t;
			}
			t.m_Children.AddRange(old.m_Children);
			t.m_Children.ForEach(c => c.m_Parent = t);
			go.Attach(t);
			t.m_Awoken = old.m_Awoken;
			old.m_Destroyed = true;
			return t;
		}

		/// <summary>Instantiate: the whole hierarchy is made first, then fields copied, then Awake/OnEnable run (unless a scene is being built).</summary>
		internal static Object Clone(Object original)
		{
			if (ReferenceEquals(original, null) || original.m_Destroyed)
			{
				throw new ArgumentException("The Object you want to instantiate is null.");
			}
			Dictionary<object, object> map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
			if (!(original is GameObject) && !(original is Component))
			{
				Object copy = (Object)Activator.CreateInstance(original.GetType(), true);
				CopyFields(original, copy, map);
				copy.name = original.name + "(Clone)";
				return copy;
			}
			GameObject src = original as GameObject ?? ((Component)original).gameObject;
			List<(Component, Component)> pairs = new List<(Component, Component)>();
			GameObject dst;
			building++;
			try
			{
				dst = CloneTree(src, map, pairs);
				pairs.ForEach(p => CopyFields(p.Item1, p.Item2, map));
			}
			finally
			{
				building--;
			}
			dst.name = src.name + "(Clone)";
			dst.transform.position = src.transform.position;
			dst.transform.rotation = src.transform.rotation;
			if (building == 0)
			{
				RefreshTree(dst);
			}
			return (Object)map[original];
		}

		static GameObject CloneTree(GameObject src, Dictionary<object, object> map, List<(Component, Component)> pairs)
		{
			GameObject dst = new GameObject(src.transform.GetType(), src.name) { layer = src.layer, tag = src.tag, m_Active = src.m_Active };
			map[src] = dst;
			Transform st = src.transform, dt = dst.transform;
			dt.localPosition = st.localPosition;
			dt.localRotation = st.localRotation;
			dt.localScale = st.localScale;
			foreach (Component c in src.m_Components)
			{
				Component d = dt;
				if (!(c is Transform))
				{
					d = (Component)Activator.CreateInstance(c.GetType(), true);
					dst.Attach(d);
					d.Added();
				}
				if (c is Behaviour cb)
				{
					((Behaviour)d).enabled = cb.enabled;
				}
				map[c] = d;
				pairs.Add((c, d));
			}
			st.m_Children.ForEach(child => CloneTree(child.gameObject, map, pairs).transform.SetParentRaw(dt));
			return dst;
		}

		static readonly HashSet<Type> engine = new HashSet<Type> { typeof(Object), typeof(Component), typeof(Behaviour), typeof(MonoBehaviour), typeof(Transform), typeof(ScriptableObject), typeof(ValueType) };
		static readonly Dictionary<Type, List<FieldInfo>> copied = new Dictionary<Type, List<FieldInfo>>();

		/// <summary>The fields Instantiate copies: a stand-in type's own fields, a game type's public and [SerializeField] ones (not static, readonly or [NonSerialized]); never delegates.</summary>
		static List<FieldInfo> CopiedFields(Type type)
		{
			if (!copied.TryGetValue(type, out List<FieldInfo> list))
			{
				list = new List<FieldInfo>();
				for (Type t = type; t != null && t != typeof(object); t = t.BaseType)
				{
					bool stub = t.Assembly == typeof(Object).Assembly;
					foreach (FieldInfo f in engine.Contains(t) ? new FieldInfo[0] : t.GetFields(Any))
					{
						bool serialized = (f.IsPublic || f.IsDefined(typeof(SerializeField))) && !f.IsDefined(typeof(NonSerializedAttribute)) && !f.IsInitOnly;
						if ((stub || serialized) && !typeof(Delegate).IsAssignableFrom(f.FieldType))
						{
							list.Add(f);
						}
					}
				}
				copied[type] = list;
			}
			return list;
		}

		static void CopyFields(object src, object dst, Dictionary<object, object> map)
		{
			CopiedFields(src.GetType()).ForEach(f => f.SetValue(dst, CopyValue(f.GetValue(src), map)));
		}

		/// <summary>Objects inside the clone are remapped; arrays, lists and dictionaries are new; [Serializable] classes and structs copy by value; anything else is shared.</summary>
		static object CopyValue(object v, Dictionary<object, object> map)
		{
			Type t = v?.GetType();
			if (v == null || v is string || v is Delegate || t.IsPrimitive || t.IsEnum)
			{
				return v;
			}
			if (!t.IsValueType && map.TryGetValue(v, out object done))
			{
				return done;
			}
			if (v is Object)
			{
				return v;
			}
			bool container = t.IsArray || (t.IsGenericType && (t.GetGenericTypeDefinition() == typeof(List<>) || t.GetGenericTypeDefinition() == typeof(Dictionary<,>)));
			bool byValue = t.Assembly != typeof(object).Assembly && (t.IsValueType || t.IsDefined(typeof(SerializableAttribute), false));
			if (!container && !byValue)
			{
				return v;
			}
			object c = t.IsValueType ? v : t.IsArray ? Array.CreateInstance(t.GetElementType(), ((Array)v).Length) : t.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, Type.EmptyTypes) != null ? Activator.CreateInstance(t, true) : RuntimeHelpers.GetUninitializedObject(t);
			if (!t.IsValueType)
			{
				map[v] = c;
			}
			if (v is Array a)
			{
				for (int i = 0; i < a.Length; i++)
				{
					((Array)c).SetValue(CopyValue(a.GetValue(i), map), i);
				}
			}
			else if (v is IList list)
			{
				foreach (object e in list)
				{
					((IList)c).Add(CopyValue(e, map));
				}
			}
			else if (v is IDictionary dict)
			{
				foreach (DictionaryEntry e in dict)
				{
					((IDictionary)c).Add(CopyValue(e.Key, map), CopyValue(e.Value, map));
				}
			}
			else
			{
				CopyFields(v, c, map);
			}
			return c;
		}
	}
}
