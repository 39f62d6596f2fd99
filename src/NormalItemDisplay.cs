/*
 * Shows one owned item in the pause menu, using components that OnValidate caches in the editor.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class NormalItemDisplay : MonoBehaviour
{
	public PauseMenu pauseMenu;

	[SerializeField, HideInInspector]
	private Image image;
	[SerializeField, HideInInspector]
	private EventTrigger eventTrigger;
	[SerializeField, HideInInspector]
	private Collider col;

	void OnValidate()
	{
		image = GetComponent<Image>();
		eventTrigger = GetComponent<EventTrigger>();
		col = GetComponent<Collider>();
	}

	public void Fill(NormalItem item)
	{
		// Listeners are cleared first so that refilling a slot never leaves the previous item's
		// description handler attached.
		eventTrigger.triggers[0].callback.RemoveAllListeners();
		if (item == null)
		{
			image.enabled = false;
			// With its collider off, an empty slot can't be hit by PauseArrow's raycast.
			col.enabled = false;
		}
		else
		{
			image.enabled = true;
			image.sprite = item.icon;
			eventTrigger.triggers[0].callback.AddListener(delegate
			{
				pauseMenu.OnCursorEnter(Language.Read(item.descriptionKey));
			});
			col.enabled = true;
		}
	}
}
