/*
 * Countdown value type: Set stores a deadline as the clock plus seconds, and the getters report
 * remaining time, elapsed time and progress from 0 to 1 against it. IsDone reports when the
 * deadline has passed. As a struct, each copy has its own deadline, so it must be kept and updated
 * in one field.
 */
using UnityEngine;

[System.Serializable]
public struct Timer
{
    public enum Scale
    {
        Normal, Unscaled
    }
    public float seconds;
    public Scale scale;
    public AnimationCurve curve;
    private float timer;

    public Timer(float seconds, Scale scale = Scale.Normal, AnimationCurve curve = null)
    {
        this.seconds = seconds;
        this.scale = scale;
        this.curve = curve;
        timer = 0;
    }

    public float TimeTime => scale == Scale.Normal ? Time.time : Time.unscaledTime;
    /// <summary>
    /// 0 while unset; it goes negative once the deadline passes, until IsDone clears it.
    /// </summary>
    public float GetDown => timer > 0 ? timer - TimeTime : 0;
    public float GetUp => seconds - GetDown;
    /// <summary>
    /// Example: seconds 2 and Set at time 10 give a deadline of 12; at 11.5 GetDown is 0.5 and
    /// Get01 is 0.75.
    /// </summary>
    public float Get01 => seconds > 0 ? Mathf.Clamp01((seconds - GetDown) / seconds) : 0;
    /// <summary>
    /// curve must be set whenever seconds is above 0.
    /// </summary>
    public float GetCurve => seconds > 0 ? curve.Evaluate(Get01) : 0;

    public void Set(float newSeconds = 0)
    {
        if (newSeconds > 0)
        {
            seconds = newSeconds;
        }
        timer = TimeTime + seconds;
    }

    /// <summary>
    /// With once, only the first check after expiry returns true, because timer is reset to 0 and
    /// later checks take the false branch; without it, every later check returns true.
    /// </summary>
    public bool IsDone(bool once = false)
    {
        if (timer < TimeTime)
        {
            if (once && timer <= 0)
            {
                return false;
            }
            else
            {
                timer = 0;
                return true;
            }
        }
        return false;
    }
}
