/*
 * Swaps the sprite on a UI Image using one of four styles, timed by an AnimationCurve. Scale grows
 * the transform from zero, Fade cross-fades against a child copy holding the old sprite, Black
 * tints to black, swaps the sprite, then tints back, and Instant swaps at once. Swap sets the
 * start time and prepares the style, and Update advances it and raises OnComplete. A call made
 * while a transition runs, or for the sprite already shown, is ignored.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(Image))]
[DisallowMultipleComponent]
public class UIImageSwap : MonoBehaviour
{
    public enum SwapStyle { Scale, Fade, Black, Instant }
    public Sprite[] sprites;
    public SwapStyle type;
    public float time;
    public AnimationCurve curve;
    public bool useUnscaledTime;

    private RectTransform rt;
    private Image img;
    /// <summary>
    /// The start time while a transition runs (0 for a swap on the first frame); -1 before the
    /// first swap and on completion, so Update and Swap test &gt;= 0.
    /// </summary>
    private float transitionStartTime = -1;
    private float defaultSwapTime;
    private AnimationCurve defaultSwapCurve;

    private Image fadeImg;

    private Sprite transitionSprite;
    private Color startColor;
    private Color endColor;

    public event Action OnComplete;

    private float TimeTime { get { return useUnscaledTime ? Time.unscaledTime : Time.time; } }

    void Awake()
    {
        rt = GetComponent<RectTransform>();
        img = GetComponent<Image>();

        defaultSwapTime = time;
        defaultSwapCurve = curve;

        if (type == SwapStyle.Fade)
        {
            // For the Fade style, a hidden child Image matching this one's layout is built once
            // here to carry the outgoing sprite. Adding the Image gives the child a RectTransform,
            // so the cast below works.
            GameObject go = new GameObject("FadeImg");
            go.transform.parent = rt;
            go.SetActive(false);
            fadeImg = go.AddComponent<Image>();
            fadeImg.raycastTarget = false;

            RectTransform fadeRT = (RectTransform)go.transform;
            fadeRT.localPosition = Vector3.zero;
            fadeRT.sizeDelta = rt.sizeDelta;
            fadeRT.anchorMax = rt.anchorMax;
            fadeRT.anchorMin = rt.anchorMin;
            fadeRT.pivot = rt.pivot;
            fadeRT.rotation = rt.rotation;
            fadeRT.localScale = rt.localScale;
        }
    }
    void Update()
    {
        if (transitionStartTime >= 0)
        {
            // t runs from 0 to 1 over time seconds. With time 0.5 and 0.25 seconds elapsed, t is
            // 0.5, and the curve turns that into the lerp amount.
            float t = (TimeTime - transitionStartTime) * (1f / time);
            float val = curve.Evaluate(t);
            switch (type)
            {
                case SwapStyle.Scale:
                    transform.localScale = Vector3.LerpUnclamped(Vector3.zero, Vector3.one, val);
                    break;
                case SwapStyle.Fade:
                    img.color = new Color(img.color.r, img.color.g, img.color.b, Mathf.Lerp(0f, 1f, val));
                    // The child copies img's RGB with the opposite alpha, so the old sprite fades
                    // out as the new one fades in.
                    fadeImg.color = new Color(img.color.r, img.color.g, img.color.b, Mathf.Lerp(1f, 0f, val));
                    break;
                case SwapStyle.Black:
                    img.color = Color.Lerp(startColor, endColor, val);
                    break;
            }
            if (t >= 1f)
            {
                transitionStartTime = -1;
                switch (type)
                {
                    case SwapStyle.Scale:
                        transform.localScale = Vector3.one;
                        OnComplete?.Invoke();
                        break;
                    case SwapStyle.Fade:
                        img.color = new Color(img.color.r, img.color.g, img.color.b, 1);
                        fadeImg.color = new Color(fadeImg.color.r, fadeImg.color.g, fadeImg.color.b, 1);
                        fadeImg.gameObject.SetActive(false);
                        OnComplete?.Invoke();
                        break;
                    case SwapStyle.Black:
                        img.color = endColor;
                        // Reaching black marks the halfway point: the timer restarts, the colors
                        // trade places so the second half tints back, and the new sprite appears.
                        // Otherwise the return half has ended.
                        if (img.color == Color.black)
                        {
                            transitionStartTime = TimeTime;
                            endColor = startColor;
                            startColor = Color.black;
                            img.sprite = transitionSprite;
                            img.SetNativeSize();
                        }
                        else { OnComplete?.Invoke(); }
                        break;
                }
            }
        }
    }

    public void Swap(int index, float newTime = 0, AnimationCurve newCurve = null) { Swap(sprites[index], newTime, newCurve); }
    public void Swap(Sprite newSprite, float newTime = 0, AnimationCurve newCurve = null)
    {
        if (transitionStartTime >= 0 || img.sprite == newSprite) { return; }//invalid calls
        transitionStartTime = TimeTime;

        // A null sprite hides the Image, but the transition still runs.
        if (newSprite == null) { img.enabled = false; }
        else { img.enabled = true; }

        // A time of zero or less, or a null curve, falls back to the values saved at Awake, so
        // Swap(2) uses the inspector settings.
        time = newTime > 0 ? newTime : defaultSwapTime;
        curve = newCurve != null ? newCurve : defaultSwapCurve;
        switch (type)
        {
            case SwapStyle.Scale:
                img.sprite = newSprite;//image swapped instantly at the start of new transition
                img.SetNativeSize();
                break;
            case SwapStyle.Fade:
                fadeImg.gameObject.SetActive(true);
                fadeImg.sprite = this.img.sprite;
                fadeImg.SetNativeSize();
                img.color = new Color(img.color.r, img.color.g, img.color.b, 0);
                img.sprite = newSprite;//image encapsulated by fadeImg transition at start at new transition
                img.SetNativeSize();
                break;
            case SwapStyle.Black:
                // Black only stores the sprite here, and Update shows it once the tint reaches
                // black.
                startColor = img.color;
                endColor = Color.black;
                transitionSprite = newSprite;
                break;
            // Instant still sets the start time, so further Swap calls are ignored until time
            // passes, and it raises no OnComplete.
            case SwapStyle.Instant:
                img.sprite = newSprite;
                img.SetNativeSize();
                break;
        }
    }
}
