/*
 * Counts real time played, leaving out paused spans, plus a Saved base. Calculate updates
 * whichever value is live: playTime while running, or the offset playTimeSub while paused, so the
 * total holds still during a pause. The Pause setter calculates first, so the span before a switch
 * counts under the old state.
 */
using UnityEngine;
using System;

public static class PlayTime
{
	private static double playTime = 0.0;
	private static double playTimeSub = 0.0;
	private static double saveTime = 0.0;

	private static bool pause = false;

	private const string colon = ":";

	public static bool Pause
	{
		get { return pause; }
		set { Calculate(); pause = value; }
	}

	public static double Get
	{
		get { return playTime; }
	}

	public static double Saved
	{
		get { return saveTime; }
		set { saveTime = value; }
	}

	public static double Hours
	{
		get { return TimeSpan.FromSeconds(Calculate()).Hours; }
	}

	public static double Minutes
	{
		get { return TimeSpan.FromSeconds(Calculate()).Minutes; }
	}

	public static double Seconds
	{
		get { return TimeSpan.FromSeconds(Calculate()).Seconds; }
	}

	public static double Milliseconds
	{
		get { return TimeSpan.FromSeconds(Calculate()).Milliseconds; }
	}

	public static double Calculate()
	{
		if (Pause)
		{
			playTimeSub = Time.realtimeSinceStartup - playTime;
		}
		else
		{
			// With realtime 100 and offset 10, playTime is 90. Pausing at 100 and resuming at 130
			// leaves an offset of 40, so at 140 playTime is 100.
			playTime = Time.realtimeSinceStartup - playTimeSub;
		}

		return playTime + saveTime;
	}

	public static void Reset()
	{
		playTimeSub = playTimeSub + playTime;
		playTime = 0.0;
	}

	public static string Format(bool mseconds = false, bool seconds = true, string flashSeparator = colon)
	{
		TimeSpan t = TimeSpan.FromSeconds(Calculate());
		// The separator shows flashSeparator on even seconds and a colon otherwise, so 3725 s
		// reads 01:02:05.
		string separator = (t.Seconds % 2 == 0) ? flashSeparator : colon;
		string str = seconds ? separator + "{2:00}" : string.Empty;
		string strMS = mseconds ? separator + "{3:000}" : string.Empty;

		return string.Format("{0:00}" + separator + "{1:00}" + str + strMS, t.Hours, t.Minutes, t.Seconds, t.Milliseconds);
	}
}
