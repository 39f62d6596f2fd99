using UnityEngine;

/// <summary>
/// One line of a conversation, a state of the Converser's Animator.
/// </summary>
public class DialogLine : StateMachineBehaviour
{
	public string dialogKey;
	public bool exitConversation;
	// Index into the Converser's events, invoked once this line shows; -1 for none.
	public int eventIndex = -1;

	public override void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
	{
		DialogManager.Instance.Show(this);
		if(eventIndex >= 0)
		{
			DialogManager.Instance.converser.events[eventIndex].Invoke();
		}
	}
}
