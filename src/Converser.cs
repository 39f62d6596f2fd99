/*
 * Registers each enabled conversation in a shared transform-keyed lookup and starts it through the
 * DialogManager singleton. Begin returns early while the manager already holds a converser;
 * otherwise it picks a starting Choice, claims the manager's converser slot, and fires the Next
 * trigger. Without dynamic conditions, the choice advances on each repeat.
 */
using System.Collections.Generic;
using UnityEngine.Events;

[UnityEngine.RequireComponent(typeof(UnityEngine.Animator)), UnityEngine.DisallowMultipleComponent]
public class Converser : UnityEngine.MonoBehaviour
{
	static public readonly Dictionary<UnityEngine.Transform, Converser> Cache = new Dictionary<UnityEngine.Transform, Converser>();

	public UnityEngine.Animator Conversation
	{
		get
		{
			return animator;
		}
	}

	UnityEngine.Animator animator;
	int changeCounter;
	[UnityEngine.Tooltip("Keys to pull from DialogManager's 'Conditions' dictionary, setting Choice to index+1 (0 as default if nothing was true). Highest index is used if more than one is true.")]
	public string[] dynamicStartConditions;
	[UnityEngine.Tooltip("Changes the conversation's Choice up to this number for repeat talking, optionally looping. Ignored if there are dynamic start conditions.")]
	public int changeOnRepeat;
	public bool loopRepeatCycle;
	[UnityEngine.Tooltip("Events to be invoked by this conversation, called to from any DialogLine.")]
	public UnityEvent[] events;

	void Awake()
	{
		animator = GetComponent<UnityEngine.Animator>();
	}

	void OnEnable()
	{
		// Dictionary.Add throws on a duplicate key, so OnDisable must remove this entry before the
		// component is enabled again.
		Cache.Add(transform, this);
	}

	void OnDisable()
	{
		Cache.Remove(transform);
	}

	public void Begin()
	{
		if(DialogManager.Instance.converser != null)
		{
			return;
		}

		int startingChoice = changeCounter;

		for(int i = 0; i < dynamicStartConditions.Length; i++)
		{
			if(DialogManager.Instance.Conditions.ContainsKey(dynamicStartConditions[i]) && 
			   DialogManager.Instance.Conditions[dynamicStartConditions[i]]())
			{
				// Later true conditions overwrite earlier ones, so conditions 0 and 2 both true
				// give Choice 3.
				startingChoice = i + 1;
			}
		}

		DialogManager.Instance.converser = this;

		animator.SetInteger(DialogManager.ParamChoice, startingChoice);
		animator.SetTrigger(DialogManager.ParamNext);

		if(dynamicStartConditions.Length == 0)
		{
			// With changeOnRepeat 2, Choice goes 0, 1, 2, then loops to 0 or stays at 2.
			if(++changeCounter > changeOnRepeat)
			{
				changeCounter = loopRepeatCycle ? 0 : changeOnRepeat;
			}
		}
	}
}
