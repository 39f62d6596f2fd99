// Stand-in for UnityEngine's Animator controller asset, kept as plain data: layers, states, transitions, events.
using System.Collections.Generic;

namespace UnityEngine
{
	public class RuntimeAnimatorController : Object
	{
		public List<AnimatorControllerLayer> layers = new();
	}

	// states[0] is the default state.
	public class AnimatorControllerLayer
	{
		public string name;
		public List<AnimatorState> states = new();
		public List<AnimatorStateTransition> anyStateTransitions = new();
	}

	public class AnimatorState
	{
		public string name;
		public float length = 1f;
		public List<AnimationEvent> events = new();
		public List<StateMachineBehaviour> behaviours = new();
		public List<AnimatorStateTransition> transitions = new();
	}

	// With hasExitTime, taken only once the state's time reaches its length.
	public class AnimatorStateTransition
	{
		public AnimatorState destinationState;
		public bool hasExitTime;
		public List<AnimatorCondition> conditions = new();
	}

	public class AnimatorCondition
	{
		public AnimatorConditionMode mode;
		public string parameter;
		public float threshold;
	}

	// If and IfNot test a bool or a trigger.
	public enum AnimatorConditionMode
	{
		If, IfNot, Greater, Less, Equals, NotEqual
	}

	public class AnimationEvent
	{
		public float time;
		public string functionName;
		public int intParameter;
	}

	public abstract class StateMachineBehaviour : ScriptableObject
	{
		public virtual void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
		{
		}

		public virtual void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
		{
		}
	}
}
