using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Runs the conversation of the Converser talking: each DialogLine its Animator enters is typed in
/// the panel, and confirm finishes the typing or goes on to the next line.
/// </summary>
public class DialogManager : MonoBehaviour
{
	public static DialogManager Instance { get; private set; }
	public const string ParamChoice = "Choice";
	public const string ParamNext = "Next";

	public delegate void EndHandler();
	public static event EndHandler OnEnd;

	public DialogPanel panel;
	public DialogText text;
	public Converser converser;
	public Dictionary<string, Func<bool>> Conditions = new Dictionary<string, Func<bool>>();
	public Dictionary<string, Func<int>> InsertNumbers = new Dictionary<string, Func<int>>();

	InputController input;
	DialogLine line;

	void Awake()
	{
		Instance = this;
		input = GetComponent<InputController>();
	}

	// After every Update, so the confirm that ends a talk isn't read again by the input it unlocks.
	void LateUpdate()
	{
		if(line == null || !input.Jump(1))
		{
			return;
		}
		if(text.Typing)
		{
			text.Type();
			return;
		}
		// On an exit line Next takes the Animator back to Idle, so the next talk starts anew.
		converser.Conversation.SetTrigger(ParamNext);
		if(line.exitConversation)
		{
			line = null;
			converser = null;
			panel.Show(false);
			if(OnEnd != null)
			{
				OnEnd();
			}
		}
	}

	public void Show(DialogLine dialogLine)
	{
		line = dialogLine;
		string t = Language.Read(line.dialogKey);
		foreach(KeyValuePair<string, Func<int>> n in InsertNumbers)
		{
			t = t.Replace("{" + n.Key + "}", n.Value().ToString());
		}
		// Shown first: the text may sit under a panel that activates itself.
		panel.Show(true);
		text.TextMP.text = t;
		text.Type();
	}
}
