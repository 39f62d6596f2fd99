// Jobs 1-4, 16 and 19 through the demo scene, and the rules they rest on.
using System.Reflection;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

public class StartAndHotkeyTests : SceneTest
{
	[Fact]
	public void StartUp_LoadsManagersFadesInAndPlaysMusic_OneOfEachAfterReload()
	{
		Host.Step(1);
		// One frame in, the fade-in is under way from full alpha.
		Assert.True(Fader.IsFading);
		Assert.Equal(1f, Fader.Color.a);
		Assert.Equal("Hello there, traveler.", Language.Read("npcHello"));
		Assert.Single(Object.FindObjectsOfType<Rewired.InputManager>());
		Assert.Equal(1280, Screen.width);
		Assert.Equal(720, Screen.height);
		AudioSource music = Music.Instance.GetComponent<AudioSource>();
		Assert.Same(Object.FindObjectOfType<MusicInit>().bgm, music.clip);
		Assert.True(music.isPlaying);
		Host.Step(59);
		Assert.False(Fader.IsFading);
		Assert.Equal(0f, Fader.Color.a);
		// Playback position before the reload; a restarted track would be back near zero two
		// frames later.
		int played = music.timeSamples;
		GameManager gm = GameManager.Instance;
		SceneManager.LoadScene("demoRuins");
		Host.Step(2);
		Assert.Single(Object.FindObjectsOfType<GameManager>());
		// The reload keeps the first GameManager rather than adding a second one.
		Assert.Same(gm, GameManager.Instance);
		Assert.Single(Object.FindObjectsOfType<CameraRez>());
		Assert.True(music.timeSamples > played);
	}

	[Fact]
	public void Hotkeys_SetQualitySizeFullScreenAndMouse_NoneWhilePaused()
	{
		Host.Step(60);
		KeyCode[] keys = { KeyCode.Alpha1, KeyCode.Alpha2, KeyCode.Alpha3 };
		for (int i = 0; i < 3; i++)
		{
			Frames(1, keys[i]);
			// Alpha1, 2 and 3 set quality levels 2, 1 and 0.
			Assert.Equal(2 - i, QualitySettings.GetQualityLevel());
		}
		Frames(2, KeyCode.F1);
		Assert.Equal(640, Screen.width);
		Assert.Equal(360, Screen.height);
		Frames(2, KeyCode.F3);
		Assert.Equal(1920, Screen.width);
		Frames(2, KeyCode.F2);
		Assert.Equal(1280, Screen.width);
		Frames(2, KeyCode.F4);
		Assert.True(CameraRez.FullScreen);
		Assert.True(Screen.fullScreen);
		Frames(1, KeyCode.F5);
		Assert.False(PlayerCamera.MOUSE);
		Frames(2, KeyCode.Return);
		// Return pauses the game; the next three keys must do nothing.
		Assert.Equal(0f, Time.timeScale);
		Frames(1, KeyCode.Alpha1);
		Frames(2, KeyCode.F1);
		Frames(1, KeyCode.F4);
		// Quality stays 0 (not the 2 that Alpha1 sets), width stays 1280 and full screen stays on.
		Assert.Equal(0, QualitySettings.GetQualityLevel());
		Assert.Equal(1280, Screen.width);
		Assert.True(CameraRez.FullScreen);
	}

	[Fact]
	public void Escape_QuitsAndSavesSize_ReadAtNextStart()
	{
		try
		{
			Host.Step(60);
			Frames(2, KeyCode.F1);
			Frames(2, KeyCode.F4);
			Frames(1, KeyCode.Escape);
			Assert.True(Host.Quit);
			// A second start, which must read the size and full-screen state the quit saved.
			DemoScene.Start();
			Host.Step(2);
			Assert.Equal(0, CameraRez.SizeIndex);
			Assert.True(CameraRez.FullScreen);
			Assert.Equal(640, Screen.width);
			Assert.True(Screen.fullScreen);
		}
		finally
		{
			// Saved settings are wiped so later tests start from defaults.
			PlayerPrefs.DeleteAll();
			PlayerPrefs.Save();
		}
	}
}

public class PlayerAndCameraTests : SceneTest
{
	static Transform P => Player.player.transform;
	static Transform Rig => PlayerCamera.This.transform;

	static float Signed(float a)
	{
		// Euler angles run 0..360; this maps them to -180..180, e.g. 350 to -10.
		return a > 180f ? a - 360f : a;
	}

	static float Yaw(Transform t)
	{
		return Signed(t.eulerAngles.y);
	}

	[Fact]
	public void Walk_GoesTheCameraWayFacingIt_SlowWithEtc()
	{
		Host.Step(60);
		Frames(27, KeyCode.L);
		// 27 frames of L turn the camera 90 degrees.
		Assert.Equal(90f, Yaw(Rig), 1);
		Frames(8, KeyCode.W);
		Assert.Equal("Walk", Player.player.currentState.ToString());
		Assert.Equal(90f, Yaw(P), 1);
		Assert.InRange(P.position.x, 3f, 4f);
		Assert.Equal(0f, P.position.z, 2);
		float x = P.position.x;
		Frames(8, KeyCode.W, KeyCode.E);
		// With E also held, 8 frames of walking cover only 0.3 to 0.7.
		Assert.InRange(P.position.x - x, 0.3f, 0.7f);
	}

	static float JumpTop(int held)
	{
		float top = 0f;
		for (int f = 0; f < 150; f++)
		{
			// Space is held for the first held frames of 150; the highest y reached is returned.
			Host.SetKeys(f < held ? new[] { KeyCode.Space } : new KeyCode[0]);
			Host.Step();
			top = Mathf.Max(top, P.position.y);
		}
		return top;
	}

	[Fact]
	public void Jump_TappedIsLowHeldIsHigh_LandsBackToIdle()
	{
		Host.Step(60);
		Assert.InRange(JumpTop(1), 0.5f, 3f);
		Assert.Equal("Idle", Player.player.currentState.ToString());
		// Held for 60 frames, the jump peaks at 9 to 13, against 0.5 to 3 for a tap.
		Assert.InRange(JumpTop(60), 9f, 13f);
		Assert.Equal("Idle", Player.player.currentState.ToString());
		Assert.Equal(0f, P.position.y, 2);
	}

	[Fact]
	public void Idle_BlinksThenSitsAfterTenSeconds_WalkingStands()
	{
		Animator anim = P.Find("Model").GetComponent<Animator>();
		Material eyes = P.GetComponent<FacialExpression>().matEyes;
		bool blinked = false;
		for (int f = 0; f < 595; f++)
		{
			Host.Step();
			// An eye offset of -0.25 marks a blink frame.
			blinked |= eyes.mainTextureOffset.y == -0.25f;
		}
		Assert.True(blinked);
		Assert.Equal(0, anim.GetInteger("idle"));
		Host.Step(10);
		// Still 0 at frame 595, 1 by frame 605: ten seconds at 60 frames a second is 600.
		Assert.Equal(1, anim.GetInteger("idle"));
		Frames(2, KeyCode.W);
		Assert.Equal(0, anim.GetInteger("idle"));
	}

	[Fact]
	public void PlayerUpdate_BelowMinus200BackToOrigin_DarknessClampedAndTinted()
	{
		Host.Step(60);
		P.position = new Vector3(5f, -250f, 5f);
		Host.Step(1);
		// Below -200 he is put back at the origin.
		Assert.Equal(Vector3.zero, P.position);
		DataManager.GetFile().darkness = 0.1f;
		Host.Step(1);
		// 0.1 is raised to 0.4, and the body tint follows it.
		Assert.Equal(0.4f, DataManager.GetFile().darkness);
		Assert.Equal(0.4f, Player.player.bodyMat.color.r, 3);
	}

	[Fact]
	public void Camera_TurnsWithKeysAndMouseEdge_SnapGoesBehindPlayer()
	{
		Host.Step(60);
		Frames(27, KeyCode.L);
		Assert.Equal(90f, Yaw(Rig), 1);
		Frames(1, KeyCode.C);
		Host.Step(30);
		// C snaps the camera back behind the player, who still faces yaw 0.
		Assert.Equal(0f, Yaw(Rig), 1);
		// Near the screen's left edge (1280 wide), the mouse turns the camera to negative yaw.
		Host.MousePosition = new Vector3(10f, 360f, 0f);
		Host.Step(10);
		Assert.True(Yaw(Rig) < -10f);
	}

	// Pitch is clamped to -40..60 and zooms the camera from -7 (down) to -20 (up); I pitches up unless inverted.
	[Fact]
	public void Camera_PitchClampsAndZooms_InversionFlipsIt()
	{
		Host.Step(60);
		Transform cam = Camera.main.transform;
		Frames(60, KeyCode.I);
		Assert.Equal(60f, Rig.eulerAngles.x, 1);
		Assert.Equal(-20f, cam.localPosition.z, 1);
		PlayerCamera.INVERSE_V = false;
		Frames(90, KeyCode.I);
		Assert.Equal(-40f, Signed(Rig.eulerAngles.x), 1);
		Assert.Equal(-7f, cam.localPosition.z, 1);
	}

	[Fact]
	public void Wall_HiddenBetweenCameraAndPlayer_ShownWhenTurnedAway()
	{
		Renderer wall = GameObject.Find("Wall").GetComponent<Renderer>();
		Host.Step(2);
		Assert.False(wall.enabled);
		// Twice the 27 frames that gave a 90-degree turn, turning the camera away from the wall.
		Frames(54, KeyCode.L);
		Host.Step(1);
		Assert.True(wall.enabled);
	}
}

public class MusicAndToolsTests : SceneTest
{
	static AudioSource Source => Music.Instance.GetComponent<AudioSource>();

	[Fact]
	public void Music_LoopsBackToLoopPoint_FadeOutStopsAndKeepsVolume()
	{
		Host.Step(660);
		Assert.True(Source.isPlaying);
		// 660 frames in, the position sits a little past sample 88200, so playback wrapped to the
		// loop point instead of running on.
		Assert.InRange(Source.timeSamples, 88200 + 40000, 88200 + 48000);
		Music.Instance.ChangeVolume(0.5f);
		Music.Instance.FadeOutMusic(0.5f);
		Host.Step(15);
		// 15 frames into a half-second fade, the 0.5 volume has roughly halved.
		Assert.InRange(Source.volume, 0.2f, 0.3f);
		Host.Step(20);
		Assert.False(Source.isPlaying);
		Assert.Null(Source.clip);
		// The fade stops the music and clears its clip, but restores the volume set before it.
		Assert.Equal(0.5f, Source.volume);
	}

	[Fact]
	public void Music_NextSceneTrackOutlivesAFade_MinusOneLoopPointPlaysOnce()
	{
		Music.Instance.FadeOutMusic(0.5f);
		SceneManager.LoadScene("sceneGameOver");
		Host.Step(2);
		// Loading the new scene replaces the fading track with its own.
		Assert.Same(Object.FindObjectOfType<MusicInit>().bgm, Source.clip);
		Assert.False(Source.loop);
		Host.Step(295);
		Assert.True(Source.isPlaying);
		// The fade begun before the load doesn't touch the new track, which plays on at full
		// volume.
		Assert.Equal(1f, Source.volume);
		Host.Step(10);
		Assert.False(Source.isPlaying);
	}

	// Job 19's clock: PlayTime runs with real time, stands while paused, adds saved time; Format's separator flashes on even seconds.
	[Fact]
	public void PlayTime_RunsStopsWhilePausedAddsSaved_FormatFlashes()
	{
		Host.Step(120);
		// Two seconds in; even seconds show the given separator.
		Assert.Equal("00 00 02", PlayTime.Format(false, true, " "));
		PlayTime.Pause = true;
		Host.Step(120);
		PlayTime.Pause = false;
		Host.Step(60);
		// The 120 paused frames aren't counted, so 3 seconds, an odd one, with ":".
		Assert.Equal("00:00:03", PlayTime.Format(false, true, " "));
		PlayTime.Saved = 3600;
		// 3600 saved seconds add one hour.
		Assert.Equal("01:00:03", PlayTime.Format());
	}

	[Fact]
	public void Timer_SetRunsOutOnce_Get01AndCurveFollow_UnsetDoneOnlyWithoutOnce()
	{
		Host.Step(10);
		Timer t = new Timer(2f, Timer.Scale.Normal, AnimationCurve.Linear(0f, 0f, 1f, 10f));
		// A timer never Set isn't done when once is asked, but is without it.
		Assert.False(t.IsDone(true));
		Assert.True(t.IsDone());
		t.Set();
		Assert.Equal(0f, t.Get01, 2);
		Host.Step(60);
		// One second of two: 0.5, and the linear 0..10 curve gives 5.
		Assert.Equal(0.5f, t.Get01, 2);
		Assert.Equal(5f, t.GetCurve, 1);
		Assert.False(t.IsDone(true));
		t.Set(1f);
		Host.Step(61);
		Assert.True(t.IsDone(true));
		// Done once with once set, then no longer.
		Assert.False(t.IsDone(true));
	}

	[Fact]
	public void DataManager_SlotZeroMadeOnDemand_OtherSlotsMustBeCreated()
	{
		// Swaps the private static store for a new GameData, so files made by other tests don't
		// leak in.
		typeof(DataManager).GetField("data", BindingFlags.Static | BindingFlags.NonPublic).SetValue(null, new GameData());
		FileData first = DataManager.GetFile();
		Assert.NotNull(first);
		Assert.Same(first, DataManager.GetFile(0));
		Assert.Null(DataManager.GetFile(2));
		DataManager.CreateFile(2);
		DataManager.FileID = 2;
		DataManager.GetFile().zenny = 7;
		Assert.Equal(7, DataManager.GetFile(2).zenny);
		// Slot 2 is its own file; slot 0 keeps 0.
		Assert.Equal(0, first.zenny);
	}

	[Fact]
	public void Language_MissingKeyMarked_AddRefusesKnownKey_MissingFileFallsBackToEnglish()
	{
		Assert.Equal("Invalid Key Error", Language.Read("noSuchKey"));
		Assert.False(Language.Add("npcHello", "Hi"));
		Assert.True(Language.Add("noSuchKey", "Now here"));
		Assert.Equal("Now here", Language.Read("noSuchKey"));
		Assert.Equal("Hello there, traveler.", Language.Read("npcHello"));
		Language.LoadScript("Languages/Klingon");
		// A missing language file leaves English in use.
		Assert.Equal(Language.English, Language.Current);
		// The key added earlier is gone after the reload, while npcHello is still read.
		Assert.Equal("Invalid Key Error", Language.Read("noSuchKey"));
		Assert.Equal("Hello there, traveler.", Language.Read("npcHello"));
	}
}
