/*
 * Sets a shader float on every listed renderer through one MaterialPropertyBlock, so shared
 * materials stay unchanged. Blink and FlashLong are coroutines built on Flash that the caller must
 * start.
 */
using System.Collections;
using UnityEngine;

public class Flasher : MonoBehaviour
{
    public Renderer[] rends;

    private MaterialPropertyBlock matFlash;
    private string mpbNameFlash = "_DamageFlash";
    private float intensity = 5;

    public bool Flashing { get; private set; }
    public float Intensity
    {
        get => intensity;
        // Held between 0 and 10; the value is used on the next Flash(true).
        set => intensity = Mathf.Clamp(value, 0, 10);
    }

    private void Awake()
    {
        matFlash = new MaterialPropertyBlock();
    }

    public void Flash(bool on)
    {
        Flashing = on;
        for (int i = 0; i < rends.Length; i++)
        {
            // Reading the renderer's block first keeps any other per-renderer values already set
            // on it.
            rends[i].GetPropertyBlock(matFlash);
            matFlash.SetFloat(mpbNameFlash, on ? intensity : 0);
            rends[i].SetPropertyBlock(matFlash);
        }
    }

    public IEnumerator Blink(float time, float interval = 0, System.Action OnBlink = null)
    {
        // An interval of 0 toggles every frame; otherwise, for example, time 1 and interval 0.25
        // toggle at t 0, 0.25, 0.5, 0.75 and 1. The flash is then forced off, and OnBlink runs
        // only on the toggles that turn it on.
        for (float t = 0; t <= time; t += interval == 0 ? Time.deltaTime : interval)
        {
            Flash(!Flashing);
            if (Flashing && OnBlink != null)
            {
                OnBlink();
            }
            yield return interval == 0 ? null : new WaitForSeconds(interval);
        }

        Flash(false);
    }


    public IEnumerator FlashLong(float time = 0.02f)
    {
        Flash(true);
        for (float t = 0; t <= time; t += Time.deltaTime)
        {
            yield return null;
        }
        Flash(false);
    }
}
