using UnityEngine;

/// <summary>
/// Someone to talk to: the camera snaps to focusPoint, then the Converser on this object begins.
/// </summary>
public class Talkable : MonoBehaviour, IInteractable
{
	public Transform focusPoint;

	public void Interact()
	{
		PlayerCamera.This.Interact(this);
	}
}
