// Stand-in for the SuperStateMachine base class: setting currentState runs the old state's
// NAME_ExitState, then the new state's NAME_EnterState (even for the same state); the SuperUpdate
// message runs EarlyGlobalSuperUpdate, NAME_SuperUpdate, LateGlobalSuperUpdate.
using System;
using System.Reflection;
using UnityEngine;

public class SuperStateMachine : MonoBehaviour
{
	Enum state;

	public Enum currentState
	{
		get { return state; }
		set
		{
			if (state != null)
				Run("ExitState");
			state = value;
			Run("EnterState");
		}
	}

	void SuperUpdate()
	{
		EarlyGlobalSuperUpdate();
		if (state != null)
			Run("SuperUpdate");
		LateGlobalSuperUpdate();
	}

	protected virtual void EarlyGlobalSuperUpdate() {}

	protected virtual void LateGlobalSuperUpdate() {}

	void Run(string step)
	{
		for (Type t = GetType(); t != null; t = t.BaseType)
		{
			MethodInfo m = t.GetMethod(state + "_" + step, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null);
			if (m != null)
			{
				((Action)Delegate.CreateDelegate(typeof(Action), this, m))();
				return;
			}
		}
	}
}
