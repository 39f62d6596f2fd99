/*
 * Draws a texture over the game area with a changing alpha to fade to a colour and back. A
 * persistent instance runs CoFade, which raises alpha to 1, waits, fires FadeMid, then lowers
 * alpha to 0, with FadeStart and FadeEnd around the whole sequence. Only one fade runs at a time:
 * a call made while IsFading is set ends at once with no effect. OnGUI draws the texture over
 * CameraRez.ScreenRect while a fade runs.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using System.Collections;

public class Fader : MonoBehaviour
{
    private const float DefaultSpeed = 0.75f;
    public static Fader Instance { get; private set; }

    public delegate void FadeHandler();

    public static event FadeHandler FadeStart, FadeMid, FadeEnd;

    public Texture2D fadeTexture;
    private static Color color;
    private static Color defaultColor = Color.black;

    public static bool IsFading { get; private set; }

    public static Color Color
    {
        get { return color; }
        // Only red, green and blue are taken; the fade alone drives alpha.
        set { color = new Color(value.r, value.g, value.b, color.a); }
    }

    private void Awake()
    {
        if (Instance != null && Instance != this)
        {
            Destroy(gameObject);
            return;
        }
        Instance = this;
        DontDestroyOnLoad(gameObject);
        color = defaultColor;

        // Starts opaque at once (spOut 0), waits 0.1 seconds, then clears over 0.75 seconds.
        Fade(0, DefaultSpeed, 0.1f);
    }

    //max is 2 fades in succession
    public static void Fade(float spOut = DefaultSpeed, float spIn = DefaultSpeed, float waitMid = 0, float waitDouble = 0, Color doubleFade = default, bool fireEvents = true)
    {
        Instance.StartCoroutine(CoFade(spOut, spIn, waitMid, waitDouble, doubleFade, fireEvents));
    }

    private static IEnumerator CoFade(float spOut, float spIn, float waitMid, float waitDouble, Color doubleFade, bool fireEvents)
    {
        if (IsFading)
        {
            yield break;
        }
        IsFading = true;

        if (FadeStart != null && fireEvents)
        {
            FadeStart();
        }

        int dir = 1;
        int fadeNum = 2; //count of how many times this loops
        // Indexed by fadeNum - 1, so the first pass (fadeNum 2, alpha rising) uses spOut and the
        // second uses spIn.
        float[] sp = new float[] { spIn, spOut };
        // Starting colour at full alpha, which the double fade blends towards.
        Color defCol = Color;
        defCol.a = 1;
        if (doubleFade != default)
        {
            Color = doubleFade;
        }

        //Wait one frame if time to display is too small
        //Because WaitForEndOfFrame isn't supported
        if (Time.unscaledDeltaTime > Time.maximumDeltaTime || Time.unscaledDeltaTime < 0.0001f)
        {
            yield return null;
        }

        while (fadeNum > 0)
        {
            //Immediate
            if (sp[fadeNum - 1] == 0)
            {
                // A zero duration jumps straight to the end alpha, so the loop below is skipped
                // and nothing is divided by zero.
                color.a = dir == 1 ? 1 : 0;
            }

            while (dir == -1 && color.a > 0 || dir == 1 && color.a < 1)
            {
                // Each frame adds frame time over duration: at 60 fps with spOut 2 that is about
                // 0.0083, reaching 1 after about 120 frames; the lower clamp keeps the step above
                // zero.
                color.a += dir * (Mathf.Clamp(Time.unscaledDeltaTime, 0.00009f, Time.maximumDeltaTime) / sp[fadeNum - 1]);
                color.a = Mathf.Clamp01(color.a);
                yield return null;
            }

            // Only the rising pass blends from doubleFade to defCol; on the falling pass the loop
            // does not run, but the waitDouble wait still happens.
            if (doubleFade != default)
            {
                yield return new WaitForSeconds(waitDouble);

                float lrp = 0;
                while (dir == 1 && lrp < 1)
                {
                    lrp += dir * (Mathf.Clamp(Time.unscaledDeltaTime, 0.00009f, Time.maximumDeltaTime) / sp[fadeNum - 1]);
                    lrp = Mathf.Clamp01(lrp);
                    color = Color.Lerp(doubleFade, defCol, lrp);
                    yield return null;
                }
            }

            yield return new WaitForSeconds(waitMid);

            if (FadeMid != null && fireEvents)
            {
                // FadeMid fires only at the opaque midpoint, after waitMid.
                if (dir == 1)
                {
                    FadeMid();
                }
            }
            dir = -dir;
            fadeNum--;
        }

        if (FadeEnd != null && fireEvents)
        {
            FadeEnd();
        }
        IsFading = false;
        Color = defaultColor;
    }

    private void OnGUI()
    {
        useGUILayout = false;
        if (IsFading)
        {
            // A low GUI.depth draws this above other OnGUI output.
            GUI.depth = -1000;
            GUI.color = Color;
            GUI.DrawTexture(CameraRez.ScreenRect, fadeTexture);
        }
    }
}
