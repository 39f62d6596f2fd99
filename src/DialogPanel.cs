using System;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Panel that moves, resizes and fades in or out over inTime/outTime, driven by Update while
/// transition is non-zero.
/// </summary>
[RequireComponent(typeof(Image))]
[DisallowMultipleComponent]
public class DialogPanel : MonoBehaviour
{
    [Tooltip("Where the UI element will display at (in pixels, relative to parent CanvasScaler's Reference Resolution).")]
    public Vector3 position;

    [Tooltip("Leave zero to use Width and Height of RectTransform on Awake.")]
    public Vector2 size;

    public float inTime;
    public float outTime;
    public AudioClip inSound;
    public AudioClip outSound;
    public bool useUnscaledTime;

    [Tooltip("Activates/deactivates GameObject when shown/hidden, respectively.")]
    public bool handleActivation;

    public TransitionPosition positionTransition;
    public TransitionSize sizeTransition;
    public TransitionFade fadeTransition;

    public RectTransform Panel { get; private set; }
    public Image Img { get; private set; }
    public bool Visible {  get; private set; }

    private CanvasScaler canvasScaler;
    private AudioSource aS;
    /// <summary>
    /// 1 while showing, -1 while hiding, 0 when idle; Show ignores calls unless this is 0.
    /// </summary>
    private sbyte transition = 0;
    private float transitionStartTime;
    private float speed;
    private Vector3 positionStart;
    private Vector3 positionEnd;
    private Vector2 sizeStart;
    private Vector2 sizeEnd;
    private float fadeStart;
    private float fadeEnd;

    public event Action OnStartIn;
    public event Action OnEndIn;
    public event Action OnStartOut;
    public event Action OnEndOut;

    private bool PositionValid
    {
        get { return (transition == 1 && positionTransition.inStyle != PositionTransitions.None) || (transition == -1 && positionTransition.outStyle != PositionTransitions.None); }
    }
    private bool SizeValid
    {
        get { return (transition == 1 && sizeTransition.inStyle != SizeTransitions.None) || (transition == -1 && sizeTransition.outStyle != SizeTransitions.None); }
    }
    private bool FadeValid
    {
        get { return (transition == 1 && fadeTransition.inStyle != FadeTransitions.None) || (transition == -1 && fadeTransition.outStyle != FadeTransitions.None); }
    }
    private float TimeTime
    {
        get { return useUnscaledTime ? Time.unscaledTime : Time.time; }
    }

    void Awake()
    {
        Panel = GetComponent<RectTransform>();
        Img = GetComponent<Image>();
        canvasScaler = Img.canvas.GetComponent<CanvasScaler>();
        aS = GetComponent<AudioSource>();

        if (size == Vector2.zero) { size = Panel.sizeDelta; }
    }

    void Update()
    {
        if (transition != 0)
        {
            // speed holds the duration in seconds, so t runs 0 to 1 over it; a duration of zero
            // finishes on the first frame.
            float t = speed > 0 ? (TimeTime - transitionStartTime) * (1f / speed) : 1f;//lerp amount

            if (PositionValid)
            {
                // Curves are evaluated unclamped in range, so overshooting curves can push the
                // panel past its target before the snap below.
                float val = transition == 1 ? positionTransition.inCurve.Evaluate(t) : positionTransition.outCurve.Evaluate(t);
                Panel.anchoredPosition3D = Vector3.LerpUnclamped(positionStart, positionEnd, val);
            }
            if (SizeValid)
            {
                float val = transition == 1 ? sizeTransition.inCurve.Evaluate(t) : sizeTransition.outCurve.Evaluate(t);
                Panel.sizeDelta = Vector2.LerpUnclamped(sizeStart, sizeEnd, val);
            }
            if (FadeValid)
            {
                float val = transition == 1 ? fadeTransition.inCurve.Evaluate(t) : fadeTransition.outCurve.Evaluate(t);
                Img.color = new Color(Img.color.r, Img.color.g, Img.color.b, Mathf.Lerp(fadeStart, fadeEnd, val));
            }

            // Values are forced to their end state here because the curve may not end exactly at
            // 1.
            if (t >= 1f)
            {//snap images to final positions if target is outside of lerp range
                if (PositionValid) { Panel.anchoredPosition3D = positionEnd; }
                if (SizeValid) { Panel.sizeDelta = sizeEnd; }
                if (FadeValid) { Img.color = new Color(Img.color.r, Img.color.g, Img.color.b, fadeEnd); }

                if (transition == 1)
                {
                    OnEndIn?.Invoke();
                    Visible = true;
                }
                else if (transition == -1)
                {
                    OnEndOut?.Invoke();
                    // Deactivating stops Update, which is why transition is reset in the same
                    // frame below.
                    if (handleActivation) { gameObject.SetActive(false); }
                    Visible = false;
                }
                transition = 0;
            }
        }
    }

    /// <summary>
    /// Show the DialogPanel at the specified position with the specified size.
    /// </summary>
    /// <param name="position">Can be left off if not going to change.</param>
    /// <param name="size">Set to zero to keep the current size when no size transition is used.</param>
    public void Show(Vector3 position, Vector2 size)
    {
        this.position = position;
        this.size = size;
        Show(true);
    }
    /// <summary>
    /// Show the DialogPanel at the specified position.
    /// </summary>
    /// <param name="position">Can be left off if not going to change</param>
    public void Show(Vector3 position)
    {
        this.position = position;
        Show(true);
    }
    public void Show(bool value)
    {
        // Calls during a running transition are dropped, as are requests for the state already
        // reached; Visible only changes when a transition ends.
        if (transition != 0 || value == Visible) { return; }

        transitionStartTime = TimeTime;
        if (value)
        {
            OnStartIn?.Invoke();
            transition = 1;
            speed = inTime;
            if (aS != null && inSound != null) { aS.PlayOneShot(inSound); }

            if (handleActivation)
            { gameObject.SetActive(true); }

            //calc position transition
            if (positionTransition .inStyle != PositionTransitions.None)
            {
                PositionCalc(positionTransition.inStyle, out positionStart);
                positionEnd = position;
            }
            else { Panel.anchoredPosition3D = position; }

            //calc size transition
            if (sizeTransition.inStyle != SizeTransitions.None)
            {
                // Zeroed before SizeCalc so the panel never shows one frame at its old size.
                Panel.sizeDelta = Vector2.zero;
                SizeCalc(sizeTransition.inStyle, out sizeStart);
                sizeEnd = size;
            }
            else if (size != Vector2.zero)
            { Panel.sizeDelta = size; }

            //calc fade transition
            if (fadeTransition.inStyle != FadeTransitions.None)
            {
                fadeStart = 0; fadeEnd = 1;
            }
            else if (Img.color.a == 0) { Img.color = new Color(Img.color.r, Img.color.g, Img.color.b, 1); }
        }
        else
        {
            OnStartOut?.Invoke();
            transition = -1;
            speed = outTime;
            if (aS != null && outSound != null) { aS.PlayOneShot(outSound); }

            //calc position transition
            if (positionTransition.outStyle != PositionTransitions.None)
            {
                positionStart = Panel.anchoredPosition3D;
                PositionCalc(positionTransition.outStyle, out positionEnd);
            }

            //calc size transition
            if (sizeTransition.outStyle != SizeTransitions.None)
            {
                sizeStart = Panel.sizeDelta;
                SizeCalc(sizeTransition.outStyle, out sizeEnd);
            }

            //calc fade transition
            if (fadeTransition.outStyle != FadeTransitions.None)
            {
                fadeStart = 1; fadeEnd = 0;
            }
        }
    }

    /// <summary>
    /// Off-screen start or end point; for Top with reference height 1080 and size.y 200, y becomes
    /// 540 + 100 = 640, just past the top edge.
    /// </summary>
    private void PositionCalc(PositionTransitions transitionType, out Vector3 outPosition)
    {
        outPosition = position;
        switch (transitionType)
        {
            case PositionTransitions.Top:
                outPosition.y = canvasScaler.referenceResolution.y / 2 + size.y / 2;
                break;
            case PositionTransitions.Right:
                outPosition.x = canvasScaler.referenceResolution.x / 2 + size.x / 2;
                break;
            case PositionTransitions.Bottom:
                outPosition.y = -(canvasScaler.referenceResolution.y / 2) - size.y / 2;
                break;
            case PositionTransitions.Left:
                outPosition.x = -(canvasScaler.referenceResolution.x / 2) - size.x / 2;
                break;
            case PositionTransitions.Custom:
                // Custom reads the in or out vector based on the transition already set, so
                // transition must be assigned before this is called.
                outPosition = transition == 1 ? positionTransition.inCustom : positionTransition.outCustom;
                break;
        }
    }
    /// <summary>
    /// Starts from the default size and keeps one axis of the target size; Dynamic with size (400,
    /// 100) keeps x = 400 and takes y from the default.
    /// </summary>
    private void SizeCalc(SizeTransitions transitionType, out Vector2 outSize)
    {
        outSize = transition == 1 ? sizeTransition.inDefault : sizeTransition.outDefault;
        switch (transitionType)
        {
            case SizeTransitions.Center:
                break;
            case SizeTransitions.Vertical:
                outSize.x = size.x;
                break;
            case SizeTransitions.Horizontal:
                outSize.y = size.y;
                break;
            case SizeTransitions.Dynamic:
                if (size.x > size.y) { outSize.x = size.x; }
                else { outSize.y = size.y; }
                break;
        }
    }

    public enum PositionTransitions
    {
        None, // Not altered; panel is placed at position directly
        Top, // anchoredPosition3D begins at top of screen
        Right, // anchoredPosition3D begins at right of screen
        Bottom, // anchoredPosition3D begins at bottom of screen
        Left, // anchoredPosition3D begins at left of screen
        Custom, // Uses user-defined variables for transition
    }
    [Serializable]
    public struct TransitionPosition
    {
        public PositionTransitions inStyle;
        public AnimationCurve inCurve;
        public Vector3 inCustom;
        public PositionTransitions outStyle;
        public AnimationCurve outCurve;
        public Vector3 outCustom;
    }

    public enum SizeTransitions
    {
        None, // Not altered
        Center, // sizeDelta goes from the default size, as if growing from the center of the object
        Vertical, // sizeDelta.y goes from the default size, retaining sizeDelta.x
        Horizontal, // sizeDelta.x goes from the default size, retaining sizeDelta.y
        Dynamic, // sizeDelta goes from the default size, retaining only the larger value between size.x and size.y
    }
    [Serializable]
    public struct TransitionSize
    {
        public SizeTransitions inStyle;
        public AnimationCurve inCurve;
        public Vector2 inDefault;
        public SizeTransitions outStyle;
        public AnimationCurve outCurve;
        public Vector2 outDefault;
    }

    public enum FadeTransitions
    {
        None, // Not altered; no fade; panel becomes active at full alpha
        Fade, // Alpha goes transitions from zero to one
    }
    [Serializable]
    public struct TransitionFade
    {
        public FadeTransitions inStyle;
        public AnimationCurve inCurve;
        public FadeTransitions outStyle;
        public AnimationCurve outCurve;
    }
}
