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
		panel.OnEndOut += End;
	}

	void Update()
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
			panel.Show(false);
		}
	}

	// The talk ends once the panel is hidden and the Animator is back at Idle, so a new one can
	// begin at once.
	void End()
	{
		converser = null;
		if(OnEnd != null)
		{
			OnEnd();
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
