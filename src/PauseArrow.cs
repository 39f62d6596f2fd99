/*
 * Moves a pause-menu cursor with the movement axes, using unscaled time because the menu stops the
 * clock. Each frame it raycasts forward from the cursor against UI-layer colliders. It sends
 * pointer-enter when a new object is hit and pointer-exit when that object is left. It submits
 * plain buttons on Jump(1) and sets sliders from the cursor's horizontal place on Jump(0).
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class PauseArrow : MonoBehaviour
{
	private RectTransform rt;
	private InputController input;
	private LayerMask layerMask;
	private GameObject button;
	private Slider slider;
	private Vector2 sliderEnds;

	public float speed;

	private Vector2 xBounds = new Vector2(-9.3f, 8.9f);
	private Vector2 yBounds = new Vector2(-5.0f, 5.7f);

	void Awake ()
	{
		rt = GetComponent<RectTransform>();
		input = GetComponent<InputController>();
		layerMask = 1 << LayerMask.NameToLayer("UI");
	}

	void Update ()
	{
		if (Fader.IsFading)
		{
			return;
		}

		Vector3 movement = new Vector3(Input.GetAxisRaw("Horizontal"), Input.GetAxisRaw("Vertical"), 0.0f);
		rt.position += movement * speed * Time.unscaledDeltaTime;

		// Leaving one edge wraps the cursor to the opposite edge, so x −9.4 moves to 8.9.
		if (rt.position.x < xBounds.x) rt.position = new Vector3(xBounds.y, rt.position.y, rt.position.z);
		if (rt.position.x > xBounds.y) rt.position = new Vector3(xBounds.x, rt.position.y, rt.position.z);
		if (rt.position.y < yBounds.x) rt.position = new Vector3(rt.position.x, yBounds.y, rt.position.z);
		if (rt.position.y > yBounds.y) rt.position = new Vector3(rt.position.x, yBounds.x, rt.position.z);

		RaycastHit hit;
		if (Physics.Raycast(rt.position, Vector3.forward, out hit, Mathf.Infinity, layerMask))
		{
			if (button != hit.transform.gameObject)
			{
				button = hit.transform.gameObject;
				slider = button.GetComponent<Slider>();
				if (slider != null)
				{
					// The slider's ends come from its collider's x-extent, which SetSliderValue
					// uses.
					sliderEnds = new Vector2(hit.collider.bounds.min.x, hit.collider.bounds.max.x);
				}
				ExecuteEvents.Execute(button, new PointerEventData(EventSystem.current), ExecuteEvents.pointerEnterHandler);
			}
		}
		else
		{
			if (button != null || (hit.distance != 0.0f && button != hit.transform.gameObject))
			{
				ExecuteEvents.Execute(button, new PointerEventData(EventSystem.current), ExecuteEvents.pointerExitHandler);
				// Holding Jump(0) while leaving a slider sets it once more, pinning it at the end
				// the cursor passed.
				if (input.Jump(0) && slider != null)
				{
					SetSliderValue();
				}
				button = null;
			}
		}

		if (button != null)
		{
			if (input.Jump(1) && slider == null)
			{
				ExecuteEvents.Execute(button, new BaseEventData(EventSystem.current), ExecuteEvents.submitHandler);
			}
			else
			if (input.Jump(0) && slider != null)
			{
				SetSliderValue();
			}
		}
	}

	private void SetSliderValue()
	{
		float length = sliderEnds.y - sliderEnds.x;
		float position = rt.position.x - sliderEnds.x;
		float ratio = position / length;
		// With ends −2 and 2 and x at 1, the ratio is 3/4 = 0.75. Lerp clamps the ratio, so
		// positions past either end give 0 or 1.
		slider.value = Mathf.Lerp(0.0f, 1.0f, ratio);
	}
}
