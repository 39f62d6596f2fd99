// Stand-in for UnityEngine's Animator: parameters and a plain-data controller, stepped once a frame.
using System.Collections.Generic;

namespace UnityEngine
{
	public struct AnimatorStateInfo
	{
		string stateName;
		string layerName;
		public float normalizedTime;
		public float length;

		internal AnimatorStateInfo(string layer, AnimatorState state, float time)
		{
			layerName = layer;
			stateName = state.name;
			length = state.length;
			normalizedTime = state.length > 0f ? time / state.length : 0f;
		}

		// The state's own name, or "Layer.State".
		public bool IsName(string name)
		{
			return stateName != null && (name == stateName || name == layerName + "." + stateName);
		}
	}

	public partial class Animator
	{
		// Runtime state, owned by one Animator (a clone made by Instantiate starts afresh).
		class Run
		{
			public Animator owner;
			public Dictionary<string, float> values = new();
			public HashSet<string> triggers = new();
			public RuntimeAnimatorController controller;
			public Layer[] layers = new Layer[0];
		}

		class Layer
		{
			public AnimatorState state;
			public float time;
			public bool started;
		}

		RuntimeAnimatorController controller;
		Run run;

		public RuntimeAnimatorController runtimeAnimatorController
		{
			get { return controller; }
			set { controller = value; }
		}

		Run R
		{
			get
			{
				if (run == null || run.owner != this)
				{
					run = new Run { owner = this };
				}
				if (run.controller != controller)
				{
					run.controller = controller;
					run.layers = new Layer[controller == null ? 0 : controller.layers.Count];
					for (int i = 0; i < run.layers.Length; i++)
					{
						run.layers[i] = new Layer();
					}
				}
				return run;
			}
		}

		public void SetBool(string name, bool value) { R.values[name] = value ? 1f : 0f; }
		public void SetInteger(string name, int value) { R.values[name] = value; }
		public void SetFloat(string name, float value) { R.values[name] = value; }

		// Moves toward the target by the share dt / dampTime of the way.
		public void SetFloat(string name, float value, float dampTime, float deltaTime)
		{
			float now = GetFloat(name);
			R.values[name] = dampTime <= 0f ? value : now + (value - now) * Mathf.Min(1f, deltaTime / dampTime);
		}

		public void SetTrigger(string name)
		{
			R.triggers.Add(name);
			R.values[name] = 1f;
		}

		public int GetInteger(string name) { return (int)GetFloat(name); }

		public float GetFloat(string name)
		{
			float v;
			return R.values.TryGetValue(name, out v) ? v : 0f;
		}

		/// <summary>
		/// Always false here, because a transition switches state at once with no blend; in Unity
		/// this is true while a transition blends over its duration.
		/// </summary>
		public bool IsInTransition(int layerIndex) { return false; }

		public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex)
		{
			Run r = R;
			if (layerIndex < 0 || layerIndex >= r.layers.Length)
			{
				return default;
			}
			Layer l = r.layers[layerIndex];
			AnimatorState s = l.state ?? Default(layerIndex);
			return s == null ? default : new AnimatorStateInfo(controller.layers[layerIndex].name, s, l.time);
		}

		// Jumps to the state (layer -1: the first layer that has it), running exit and enter.
		public void Play(string stateName, int layer = -1)
		{
			// The switch, with its exit and enter calls, happens inside this call, while Unity
			// applies Play at the next Animator update; an unknown state name is ignored silently
			// here, where Unity logs a warning.
			Run r = R;
			for (int i = 0; i < r.layers.Length; i++)
			{
				if (layer >= 0 && i != layer)
				{
					continue;
				}
				AnimatorState s = controller.layers[i].states.Find(x => x.name == stateName);
				if (s != null)
				{
					Layer l = r.layers[i];
					if (l.started)
					{
						Switch(i, l, s);
					}
					else
					{
						l.state = s;
					}
					return;
				}
			}
		}

		// The behaviours of every state of every layer.
		public T[] GetBehaviours<T>() where T : StateMachineBehaviour
		{
			List<T> found = new();
			if (controller != null)
			{
				foreach (AnimatorControllerLayer layer in controller.layers)
				{
					foreach (AnimatorState s in layer.states)
					{
						foreach (StateMachineBehaviour b in s.behaviours)
						{
							if (b is T t)
							{
								found.Add(t);
							}
						}
					}
				}
			}
			return found.ToArray();
		}

		static partial void OnStepAll()
		{
			foreach (Animator a in Host.Live<Animator>())
			{
				if (a.enabled && a.controller != null)
				{
					a.Step(Time.deltaTime);
				}
			}
			// Particles have no step of their own; they note activations here.
			ParticleSystem.Track();
		}

		AnimatorState Default(int layerIndex)
		{
			List<AnimatorState> states = controller.layers[layerIndex].states;
			return states.Count > 0 ? states[0] : null;
		}

		void Step(float dt)
		{
			Run r = R;
			RuntimeAnimatorController c = controller;
			for (int i = 0; i < r.layers.Length; i++)
			{
				if (run != r || controller != c || !isActiveAndEnabled)
				{
					return;
				}
				Layer l = r.layers[i];
				if (!l.started)
				{
					l.started = true;
					l.state ??= Default(i);
					l.time = 0f;
					Call(i, l, true);
				}
				if (l.state == null)
				{
					continue;
				}
				AnimatorStateTransition t = Pick(c.layers[i].anyStateTransitions, l) ?? Pick(l.state.transitions, l);
				if (t != null)
				{
					foreach (AnimatorCondition cond in t.conditions)
					{
						if (r.triggers.Contains(cond.parameter))
						{
							r.values[cond.parameter] = 0f;
						}
					}
					Switch(i, l, t.destinationState);
				}
				AnimatorState s = l.state;
				float prev = l.time;
				l.time += dt;
				for (int e = 0; e < s.events.Count && l.state == s; e++)
				{
					AnimationEvent ev = s.events[e];
					// The layer's time is never wrapped by the state's length, so each event fires
					// once per entry into the state; Unity fires a looping clip's events on every
					// loop.
					if (ev.time >= prev && ev.time < l.time)
					{
						// Always passes intParameter and never complains about a missing receiver;
						// Unity picks the int, float, string, object or the event itself to fit
						// the receiver and logs an error when none exists.
						gameObject.SendMessage(ev.functionName, ev.intParameter, SendMessageOptions.DontRequireReceiver);
					}
				}
			}
		}

		AnimatorStateTransition Pick(List<AnimatorStateTransition> list, Layer l)
		{
			foreach (AnimatorStateTransition t in list)
			{
				if (t.destinationState == null || (t.hasExitTime && l.time < l.state.length))
				{
					continue;
				}
				if (t.conditions.TrueForAll(Holds))
				{
					return t;
				}
			}
			return null;
		}

		bool Holds(AnimatorCondition c)
		{
			float v = GetFloat(c.parameter);
			switch (c.mode)
			{
				case AnimatorConditionMode.If: return v != 0f;
				case AnimatorConditionMode.IfNot: return v == 0f;
				case AnimatorConditionMode.Greater: return v > c.threshold;
				case AnimatorConditionMode.Less: return v < c.threshold;
				case AnimatorConditionMode.Equals: return v == c.threshold;
				default: return v != c.threshold;
			}
		}

		void Switch(int index, Layer l, AnimatorState to)
		{
			if (l.state != null)
			{
				Call(index, l, false);
			}
			l.state = to;
			l.time = 0f;
			Call(index, l, true);
		}

		void Call(int index, Layer l, bool enter)
		{
			AnimatorState s = l.state;
			if (s == null)
			{
				return;
			}
			AnimatorStateInfo info = new AnimatorStateInfo(controller.layers[index].name, s, l.time);
			foreach (StateMachineBehaviour b in s.behaviours.ToArray())
			{
				if (b == null)
				{
					continue;
				}
				if (enter)
				{
					b.OnStateEnter(this, info, index);
				}
				else
				{
					b.OnStateExit(this, info, index);
				}
			}
		}
	}
}
