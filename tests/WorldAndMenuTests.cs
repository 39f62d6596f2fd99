// Doors, talk, holes, the pause menu and its cursor, dialog parts and scene parts.
using System;
using System.Collections.Generic;
using System.IO;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class WorldTests : SceneTest
{
	static Player P => Player.player;

	/// <summary>
	/// Takes the text after the first "dialog=" in the status string, so it throws if the marker is
	/// missing. The quotes are part of that text, which is why an ended talk reads as two quote
	/// marks.
	/// </summary>
	static string Dialog => DemoScene.Status().Split("dialog=")[1];

	// Past the opening fade, walks up to what lies that way, stops (the frame it stops reads no
	// Etc) and presses Etc.
	static void WalkAndInteract(KeyCode way, int after = 60)
	{
		Frames(60);
		Frames(30, way);
		Frames(2);
		// Etc is held for one frame only, so it counts as a single press. The default of 60 frames
		// after it gives the first line time to finish typing.
		Frames(1, KeyCode.E);
		Host.Step(after);
	}

	/// <summary>
	/// One Space press followed by the given number of frames. Used both to finish a line that is
	/// still typing and to move past a finished one.
	/// </summary>
	static void Confirm(int after = 10)
	{
		Frames(1, KeyCode.Space);
		Host.Step(after);
	}

	[Fact]
	public void DoorFadesLoadsTheSceneAndPlacesThePlayerAtTheOtherDoor()
	{
		// Trace, counted from the press: after 30 frames the fade has started, input is off and
		// the music has dipped below 0.8. By frame 130 the player stands at the other door facing
		// yaw 0, with input still off. By frame 180 all of it is over.
		WalkAndInteract(KeyCode.S, 30);
		Assert.True(Fader.IsFading && InputController.disabled);
		Assert.True(Music.Instance.GetComponent<AudioSource>().volume < 0.8f);
		Host.Step(100);
		Assert.Equal(new Vector3(-10f, 0f, -6f), P.transform.position);
		Assert.Equal(0f, P.transform.eulerAngles.y, 3);
		Assert.True(InputController.disabled);
		Host.Step(50);
		Assert.False(Fader.IsFading || InputController.disabled);
	}

	[Fact]
	public void InteractableLayerObjectWithoutInteractableLogsAnError()
	{
		// The crate gets a collider and the Interactable layer but no IInteractable. It sits 2
		// units along z and the player never moves, so only a press from the start spot is tried.
		// The collider centre is raised 2 units.
		GameObject go = new GameObject("Crate");
		go.layer = LayerMask.NameToLayer("Interactable");
		go.transform.position = new Vector3(0f, 0f, 2f);
		go.AddComponent<BoxCollider>().center = new Vector3(0f, 2f, 0f);
		// Console output is captured into a StringWriter. The finally block puts the real writer
		// back even if a frame throws, so later tests log normally.
		TextWriter console = Console.Out;
		StringWriter log = new StringWriter();
		Console.SetOut(log);
		try
		{
			Frames(60);
			Frames(1, KeyCode.E);
		}
		finally
		{
			Console.SetOut(console);
		}
		Assert.Contains("No IInteractable attached to Interactable layer object?", log.ToString());
	}

	[Fact]
	public void TalkSnapsTheCameraTypesTheLinesAndGivesInputBack()
	{
		WalkAndInteract(KeyCode.W);
		// While talking, the player's model is hidden and the camera sits on lookPoint to within
		// 0.01.
		Assert.False(P.transform.Find("Model").gameObject.activeSelf);
		Assert.True(Vector3.Distance(P.lookPoint.position, Camera.main.transform.position) < 0.01f);
		Assert.Equal("\"Hello there, traveler.\"", Dialog);
		// Three frames after Space the second line has started but is not complete. One more Space
		// then shows all of it, so a press during typing finishes the line.
		Confirm(3);
		Assert.StartsWith("\"T", Dialog);
		Assert.NotEqual("\"These ruins are old. Watch your step.\"", Dialog);
		Confirm(1);
		Assert.Equal("\"These ruins are old. Watch your step.\"", Dialog);
		// Ending the talk clears the dialog and puts the camera back at local z -13. It also shows
		// the model and gives input back.
		Confirm(60);
		Assert.Equal("\"\"", Dialog);
		Assert.Equal(-13f, Camera.main.transform.localPosition.z, 2);
		Assert.True(P.transform.Find("Model").gameObject.activeSelf);
		Assert.False(P.input.disabledLocal);
	}

	[Fact]
	public void ConverserStartsByTheHighestTrueConditionOrTheRepeatCounter()
	{
		DialogManager dm = DialogManager.Instance;
		GameObject go = new GameObject("Talker");
		go.AddComponent<Animator>();
		Converser c = go.AddComponent<Converser>();
		// dm.converser is cleared before each Begin so that call is not dropped as overlapping a
		// running talk. The lambda returns the Choice integer Begin wrote to the conversation
		// animator.
		Func<int> begin = () =>
		{
			dm.converser = null;
			c.Begin();
			return c.Conversation.GetInteger(DialogManager.ParamChoice);
		};
		c.dynamicStartConditions = new[] { "a", "b", "c", "d" };
		dm.Conditions["a"] = dm.Conditions["c"] = () => true;
		dm.Conditions["b"] = () => false;
		// a and c hold and b does not. The result 3 is one past index 2 of c, the highest true
		// name. With a and c made false, nothing holds and the choice is 0.
		Assert.Equal(3, begin());
		dm.Conditions["a"] = dm.Conditions["c"] = () => false;
		Assert.Equal(0, begin());
		// c is still dm.converser, so the NPC's Begin is ignored and dm.converser stays c.
		Converser npc = Converser.Cache[GameObject.Find("NPC").transform];
		npc.Begin();
		Assert.Same(c, dm.converser);
		c.dynamicStartConditions = new string[0];
		c.changeOnRepeat = 2;
		List<int> choices = new List<int>();
		// No start conditions and changeOnRepeat 2 give the counter 0, 1, 2, after which it holds
		// at 2. Looping is switched on from the fifth call: that call still gives 2, and the sixth
		// wraps to 0.
		for (int i = 0; i < 6; i++)
		{
			c.loopRepeatCycle = i > 3;
			choices.Add(begin());
		}
		Assert.Equal(new[] { 0, 1, 2, 2, 2, 0 }, choices);
		// The ignored Begin left the NPC's repeat counter alone.
		c = npc;
		Assert.Equal(0, begin());
	}

	[Fact]
	public void HoleGivesItsZennyOnceThenSaysNothingIsInside()
	{
		// Walking right reaches the hole. The first look pays 50 zenny and records hole id 1 as
		// looted.
		WalkAndInteract(KeyCode.D);
		Assert.Equal("\"There are 50 zenny inside!\"", Dialog);
		Assert.Equal(50, DataManager.GetFile().zenny);
		Assert.Contains(1, DataManager.GetFile().lootedHoles);
		Confirm();
		// A second Etc from the same spot finds it empty, and the zenny stays at 50.
		Frames(1, KeyCode.E);
		Host.Step(60);
		Assert.Equal("\"There is nothing inside.\"", Dialog);
		Assert.Equal(50, DataManager.GetFile().zenny);
	}

	[Fact]
	public void LookingAgainRightAfterATalkShowsTheLine()
	{
		WalkAndInteract(KeyCode.D);
		Confirm(0);
		// Etc pressed every other frame: ignored while the talk ends, heard the first frame it can be.
		for (int i = 0; i < 10; i++)
		{
			Frames(1, KeyCode.E);
			Frames(1);
		}
		// Ten press-and-release pairs take 20 frames. The extra 60 frames let the reply type out
		// in full.
		Host.Step(60);
		Assert.Equal("\"There is nothing inside.\"", Dialog);
	}

	[Fact]
	public void HoleStartsEmptyWhenLootedOrWithANegativeId()
	{
		// Id 3 is marked looted before any hole exists.
		DataManager.GetFile().lootedHoles.Add(3);
		Func<int, int> quantity = id =>
		{
			// The object starts inactive so id, quantity and item are all set before activation
			// runs the component's startup. Quantity is read right after activation.
			GameObject go = new GameObject("Hole");
			go.SetActive(false);
			HoleItem h = go.AddComponent<HoleItem>();
			h.id = id;
			h.quantity = 5;
			h.item = ScriptableObject.CreateInstance<ZennyItem>();
			go.SetActive(true);
			return h.quantity;
		};
		// Looted id 3 and negative id -1 both drop quantity to 0. Unlooted id 4 keeps its 5.
		Assert.Equal(new[] { 0, 0, 5 }, new[] { quantity(3), quantity(-1), quantity(4) });
	}

	[Fact]
	public void ItemHoleLocksThePlayerAndMakesItInvincibleUntilTheTalkEnds()
	{
		WalkAndInteract(KeyCode.A);
		Assert.Equal("\"You got the Herb!\"", Dialog);
		Vector3 at = P.transform.position;
		// For the whole talk, holding W for 10 frames does not move the player. Taking damage
		// neither pushes it nor lowers energy from the maximum.
		Frames(10, KeyCode.W);
		P.TakeDamage(10, Vector3.forward);
		Assert.Equal(at, P.transform.position);
		Assert.Equal(HUDEnergy.MaxEnergy, HUDEnergy.energy);
		Confirm();
		Assert.False(P.invincible || P.input.disabledLocal);
		// The Herb becomes the first normal item in the save file.
		Assert.Equal("itemHerbDesc", DataManager.GetFile().normalItems[0].descriptionKey);
	}
}

public class PauseMenuTests : SceneTest
{
	/// <summary>
	/// Looked up by name on every access. GameObject.Find skips inactive objects, so a reference is
	/// kept before the menu closes.
	/// </summary>
	static PauseMenu M => Find<PauseMenu>("PauseMenu");

	static Transform Cursor => GameObject.Find("PauseCursor").transform;

	static float Mixer(string name) => GameManager.Instance.GetMixerVolumeDirect(name);

	/// <summary>
	/// 60 frames pass the opening fade, Return opens the menu, and 20 frames let it settle.
	/// </summary>
	static void Open()
	{
		Frames(60);
		Frames(1, KeyCode.Return);
		Host.Step(20);
	}

	/// <summary>
	/// Button.OnSubmit fires the button's onClick directly, with no pointer or cursor involved.
	/// </summary>
	static void Click(string button) => Find<Button>(button).OnSubmit(null);

	// The cursor's ray goes forward on the UI layer; the menu's colliders stand 2 units ahead of it.
	static void Point(string at, float dx = 0f)
	{
		// The cursor is put 2 units behind the target along z, plus dx to the right. It is then
		// stepped one frame so its ray is cast.
		Cursor.position = GameObject.Find(at).transform.position + new Vector3(dx, 0f, -2f);
		Host.Step(1);
	}

	[Fact]
	public void StartPausesWithSfxMutedAndClosesRestoringEverything()
	{
		// SFX starts at -6 dB. While paused it reads -120 dB, and closing the menu brings back
		// exactly -6.
		GameManager.Instance.SetMixerVolumeDirect("sfxVol", -6f);
		DataManager.GetFile().zenny = 75;
		Open();
		Assert.Equal(0f, Time.timeScale);
		Assert.True(Player.player.input.disabledLocal);
		Assert.Equal(-120f, Mixer("sfxVol"), 3);
		Assert.Equal("75", M.labelZenny.text);
		// The energy bar's front is 150 wide with full energy.
		Assert.Equal(150f, M.energyFront.sizeDelta.x);
		Assert.Equal(PlayTime.Format(), M.labelTime.text);
		PauseMenu m = M;
		Frames(1, KeyCode.Return);
		Host.Step(20);
		Assert.False(m.gameObject.activeSelf);
		Assert.Equal(1f, Time.timeScale);
		Assert.False(Player.player.input.disabledLocal);
		Assert.Equal(-6f, Mixer("sfxVol"));
	}

	[Fact]
	public void OptionsCycleWrapToggleAndSetTheMixerInDecibels()
	{
		Open();
		Click("QualityUp");
		// Up shows Very Low and Down gives back level 2, so the list wraps at its ends.
		Assert.Equal("Very Low", M.qualityText.text);
		Click("QualityDown");
		Assert.Equal(2, QualitySettings.GetQualityLevel());
		Click("ResolutionDown");
		Click("ResolutionDown");
		Click("ResolutionDown");
		// Three Downs show 1920x1080, and one Up lands on size index 0.
		Assert.Equal("1920x1080", M.resolutionText.text);
		Click("ResolutionUp");
		Assert.Equal(0, CameraRez.SizeIndex);
		Click("CameraInversion");
		Click("MouseCamera");
		Click("FullScreen");
		Assert.False(PlayerCamera.INVERSE_V || PlayerCamera.MOUSE);
		Assert.True(CameraRez.FullScreen);
		// Each click flips its flag once. Camera inversion and mouse control end up off, and full
		// screen ends up on.
		Assert.Equal("Off Off On", M.cameraText.text + " " + M.mouseText.text + " " + M.screenText.text);
		Find<Slider>("VolBarBGM").value = 0.5f;
		Find<Slider>("VolBarVOX").value = 0f;
		Find<Slider>("VolBarSFX").value = 0.5f;
		// Slider to decibels, as read here: 0.5 gives -12.04, 0 gives -120 and 1 gives 0. SFX
		// stays at -120 while the menu is open.
		Assert.Equal(-12.04f, Mixer("bgmVol"), 2);
		Assert.Equal(-120f, Mixer("voxVol"), 3);
		Assert.Equal(-120f, Mixer("sfxVol"), 3);
		Find<Slider>("VolBarBGM").value = 1f;
		Assert.Equal(0f, Mixer("bgmVol"));
		Frames(1, KeyCode.Return);
		Host.Step(20);
		// After closing, SFX takes the -12.04 its slider set while it was muted.
		Assert.Equal(-12.04f, Mixer("sfxVol"), 2);
	}

	[Fact]
	public void CursorMovesWhilePausedWrapsAndSubmitsATab()
	{
		Open();
		// The cursor moves even though time is scaled to 0: twelve frames of S bring it to y 4.87.
		// Space then opens tab 2, hides tab 4 and plays the first sound clip.
		Frames(12, KeyCode.S);
		Assert.Equal(4.87f, Cursor.position.y, 2);
		Frames(1, KeyCode.Space);
		Assert.True(M.tabContents[2].activeSelf);
		Assert.False(M.tabContents[4].activeSelf);
		Assert.Same(M.sfx[0], M.aS.clip);
	}

	[Fact]
	public void CursorHoversItemSlotsAndSetsASliderWhileConfirmIsHeld()
	{
		DataManager.GetFile().normalItems.Add((NormalItem)Find<HoleItem>("Hole - Herb").item);
		Open();
		Slider bgm = Find<Slider>("VolBarBGM");
		// Pointing 1.5 units right of the bar's centre reads 1. Holding Space for one frame there
		// sets 0.75.
		Point("VolBarBGM", 1.5f);
		Assert.Equal(1f, bgm.value);
		Host.Hold(KeyCode.Space);
		Host.Step(1);
		Assert.Equal(0.75f, bgm.value, 3);
		Host.Release();
		M.SetTab(2);
		// Hovering a slot shows its item's text in the info label.
		Point("Item0");
		Assert.Equal("A bitter herb that heals a little.", M.info.text);
		// Between two slots.
		Point("Item0", 1f);
		Assert.Equal("", M.info.text);
		// From 8 units back, through a world box on the Default layer.
		Cursor.position = GameObject.Find("Item0").transform.position + new Vector3(0f, 0f, -8f);
		new GameObject("Pane").AddComponent<BoxCollider>().transform.position = Cursor.position + new Vector3(0f, 0f, 3f);
		Host.Step(1);
		Assert.Equal("A bitter herb that heals a little.", M.info.text);
	}
}

public class PartsTests : SceneTest
{
	/// <summary>
	/// A straight 0-to-1 curve, so a transition's progress equals the fraction of its time that has
	/// passed.
	/// </summary>
	static readonly AnimationCurve Line = AnimationCurve.Linear(0f, 0f, 1f, 1f);

	/// <summary>
	/// Parts are added while the object is inactive, so callers set fields before the components
	/// start.
	/// </summary>
	static GameObject Go(params Type[] parts)
	{
		GameObject go = new GameObject("Part");
		go.SetActive(false);
		Array.ForEach(parts, t => go.AddComponent(t));
		return go;
	}

	static Sprite Art() => Sprite.Create(new Texture2D(16, 16), new Rect(0f, 0f, 16f, 16f), Vector2.zero);

	[Fact]
	public void DemoDialogPanelSlidesAndFadesAndItsTextTypes()
	{
		DialogManager dm = DialogManager.Instance;
		// The demo panel slides between y -450 and -250 while its image fades. After 3 frames both
		// are partway; by frame 7 it is fully shown at (0, -250, 0).
		dm.panel.Show(true);
		Host.Step(3);
		Assert.InRange(dm.panel.Panel.anchoredPosition.y, -450f, -250f);
		Assert.InRange(dm.panel.Img.color.a, 0.1f, 0.9f);
		Host.Step(4);
		Assert.True(dm.panel.Visible);
		Assert.Equal(new Vector3(0f, -250f, 0f), dm.panel.Panel.anchoredPosition3D);
		dm.text.TextMP.text = "Hi you";
		// Five frames of typing reveal 3 characters of "Hi you".
		dm.text.Type();
		Host.Step(5);
		Assert.Equal(3, dm.text.TextMP.maxVisibleCharacters);
		dm.panel.Show(false);
		Host.Step(7);
		Assert.False(dm.panel.Visible);
		Assert.Equal(-450f, dm.panel.Panel.anchoredPosition.y);
		Assert.Equal(0f, dm.panel.Img.color.a);
	}

	[Fact]
	public void DialogPanelMovesSizesFadesRaisesItsEventsAndDropsCallsMeanwhile()
	{
		GameObject canvas = Go(typeof(Canvas), typeof(CanvasScaler));
		canvas.GetComponent<CanvasScaler>().referenceResolution = new Vector2(1280f, 720f);
		canvas.SetActive(true);
		DialogPanel p = Go(typeof(DialogPanel)).GetComponent<DialogPanel>();
		p.transform.SetParent(canvas.transform);
		p.inTime = p.outTime = 0.5f;
		p.size = new Vector2(400f, 100f);
		p.position = new Vector3(10f, 20f, 0f);
		p.handleActivation = true;
		p.positionTransition = new DialogPanel.TransitionPosition { inStyle = DialogPanel.PositionTransitions.Left, inCurve = Line, outStyle = DialogPanel.PositionTransitions.Right, outCurve = Line };
		// Size comes in along the width only, so the height stays 100 during the entry. On the way
		// out it shrinks to the 8 by 8 out default.
		p.sizeTransition = new DialogPanel.TransitionSize { inStyle = DialogPanel.SizeTransitions.Horizontal, inCurve = Line, outStyle = DialogPanel.SizeTransitions.Center, outCurve = Line, outDefault = new Vector2(8f, 8f) };
		p.fadeTransition = new DialogPanel.TransitionFade { inStyle = DialogPanel.FadeTransitions.Fade, inCurve = Line, outStyle = DialogPanel.FadeTransitions.Fade, outCurve = Line };
		string log = "";
		p.OnStartIn += () => log += "a";
		p.OnEndIn += () => log += "b";
		p.OnStartOut += () => log += "c";
		p.OnEndOut += () => log += "d";
		p.gameObject.SetActive(true);
		p.Show(true);
		Host.Step(15);
		// At 15 frames the panel is partway: it is still left of its target x, its width is
		// between the ends, and its alpha is between 0 and 1.
		Assert.InRange(p.Panel.anchoredPosition.x, -800f, -30f);
		Assert.InRange(p.Panel.sizeDelta.x, 50f, 350f);
		Assert.Equal(100f, p.Panel.sizeDelta.y);
		Assert.InRange(p.Img.color.a, 0.1f, 0.9f);
		// Dropped: one during the transition, one for the state already reached.
		p.Show(true);
		Host.Step(16);
		p.Show(true);
		Assert.True(p.Visible);
		Assert.Equal(new Vector3(10f, 20f, 0f), p.Panel.anchoredPosition3D);
		Assert.Equal(new Vector2(400f, 100f), p.Panel.sizeDelta);
		Assert.Equal(1f, p.Img.color.a);
		p.Show(false);
		// Each of the four events fires once across the whole run, even with the two dropped
		// calls. The panel ends off to the right at x 840, and handleActivation deactivates it. A
		// new Show(true) makes it active again at once.
		Host.Step(31);
		Assert.Equal("abcd", log);
		Assert.False(p.Visible || p.gameObject.activeSelf);
		Assert.Equal(840f, p.Panel.anchoredPosition.x);
		Assert.Equal(new Vector2(8f, 8f), p.Panel.sizeDelta);
		Assert.Equal(0f, p.Img.color.a);
		p.Show(true);
		Assert.True(p.gameObject.activeSelf);
	}

	[Fact]
	public void DialogTextTypesByCharactersWordsOrLinesSkipsAndAutoContinues()
	{
		string ends = "";
		Func<DialogText.TypewriterStyle, string, DialogText> typer = (style, text) =>
		{
			// Two AudioSources are added next to DialogText. The TextMeshProUGUI is not added
			// here; it is read from the object after DialogText is added.
			GameObject go = Go(typeof(AudioSource), typeof(AudioSource), typeof(DialogText));
			go.GetComponent<TextMeshProUGUI>().text = text;
			DialogText t = go.GetComponent<DialogText>();
			t.style = style;
			go.SetActive(true);
			// Each typing end logs the first letter of its style's name: C, W or L.
			t.OnTypingEnd += () => ends += style.ToString()[0];
			t.OnAutoEnd += () => ends += "A";
			return t;
		};
		const string Text = "one two\nthree four";
		DialogText c = typer(DialogText.TypewriterStyle.Characters, Text), w = typer(DialogText.TypewriterStyle.Words, Text),
			l = typer(DialogText.TypewriterStyle.Lines, Text), s = typer(DialogText.TypewriterStyle.Characters, Text),
			a = typer(DialogText.TypewriterStyle.Lines, "hi");
		s.skipTyping = true;
		a.autoContinueTime = 0.5f;
		Array.ForEach(new[] { c, w, l, s, a }, t => t.Type());
		Host.Step(2);
		// After 2 frames, character style has shown 2 characters. Words style shows all 19
		// characters but only 2 words, and Lines style shows 2 lines. Skip shows everything at
		// once and has already logged its C.
		Assert.Equal(2, c.TextMP.maxVisibleCharacters);
		Assert.Equal(new[] { 19, 2, 3 }, new[] { w.TextMP.maxVisibleCharacters, w.TextMP.maxVisibleWords, w.TextMP.maxVisibleLines });
		Assert.Equal(2, l.TextMP.maxVisibleLines);
		Assert.Equal(19, s.TextMP.maxVisibleCharacters);
		Assert.Equal("C", ends);
		// Calling Type again mid-typing completes the text at once and logs a second C.
		c.Type();
		Assert.Equal(19, c.TextMP.maxVisibleCharacters);
		Host.Step(3);
		Assert.Equal("CCLW", ends);
		Assert.False(a.Typing);
		// The line text ends at once and then waits out its 0.5 s auto-continue. It then logs A
		// and clears its visible lines to 0.
		Host.Step(30);
		Assert.Equal("CCLWA", ends);
		Assert.Equal(0, a.TextMP.maxVisibleLines);
	}

	[Fact]
	public void ImageSwapsByEachStyleAndOnlyTransitionsRaiseOnComplete()
	{
		Sprite old = Art(), next = Art();
		string done = "";
		// Swapped at time 0, as from a Start on the first frame.
		UIImageSwap[] s = new UIImageSwap[4];
		for (int i = 0; i < 4; i++)
		{
			GameObject go = Go(typeof(UIImageSwap));
			go.GetComponent<Image>().sprite = old;
			s[i] = go.GetComponent<UIImageSwap>();
			s[i].type = (UIImageSwap.SwapStyle)i;
			s[i].time = 0.5f;
			s[i].curve = Line;
			// The letters stand for the four styles in enum order, so the log shows which ones
			// completed.
			char c = "SFBI"[i];
			s[i].OnComplete += () => done += c;
			go.SetActive(true);
			s[i].Swap(next);
		}
		Image[] img = Array.ConvertAll(s, x => x.GetComponent<Image>());
		Image overlay = s[1].transform.Find("FadeImg").GetComponent<Image>();
		// At 15 frames: the first style is about half scaled, the second has image and old-sprite
		// overlay about half faded, the third still shows the old sprite darkened, and the fourth
		// has already swapped.
		Host.Step(15);
		Assert.InRange(s[0].transform.localScale.x, 0.3f, 0.7f);
		Assert.InRange(img[1].color.a, 0.3f, 0.7f);
		Assert.InRange(overlay.color.a, 0.3f, 0.7f);
		Assert.Same(old, overlay.sprite);
		Assert.Same(old, img[2].sprite);
		Assert.InRange(img[2].color.r, 0.3f, 0.7f);
		Assert.Same(next, img[3].sprite);
		s[3].Swap(old);
		Host.Step(16);
		// By 31 frames only the first two have completed. The fourth's earlier second Swap left
		// the new sprite in place and raised nothing.
		Assert.Equal("SF", done);
		Assert.Same(next, img[2].sprite);
		Assert.Same(next, img[3].sprite);
		Assert.False(overlay.gameObject.activeSelf);
		Host.Step(31);
		// The third style completes only after 62 frames, with its colour back to white. A Swap on
		// the fourth style at this point changes the sprite at once.
		Assert.Equal("SFB", done);
		Assert.Equal(Color.white, img[2].color);
		s[3].Swap(old);
		Assert.Same(old, img[3].sprite);
	}

	[Fact]
	public void DemoSceneElevatorSkyboxOffsetsSparkPoolAndParticleRun()
	{
		Transform lift = GameObject.Find("Elevator").transform;
		Host.Step(60);
		// After 60 frames the lift is near y 10, and after 120 it is back near 0. By then the
		// skybox rotation reads about -1.
		Assert.InRange(lift.position.y, 9.5f, 10.5f);
		Host.Step(60);
		Assert.InRange(lift.position.y, -0.5f, 1f);
		Assert.InRange(RenderSettings.skybox.GetFloat("_Rotation"), -1.1f, -0.9f);
		TextureOffsetMap map = Find<TextureOffsetMap>("Wall");
		// Offset index 1 gives texture offset (0.5, 0). Mouth index 2 gives y 0.75.
		map.Set(1);
		Assert.Equal(new Vector2(0.5f, 0f), map.material.GetTextureOffset("_MainTex"));
		FacialExpression face = Find<FacialExpression>("Player");
		face.OffsetMouth(2);
		Assert.Equal(0.75f, face.matMouth.mainTextureOffset.y);
		ObjectPool sparks = Find<ObjectPool>("Cane");
		GameObject spark = sparks.Activate(Vector3.one);
		// After Setup, the spark's Hit child is active by frame 30. The spark is inactive by frame
		// 70, so the pool hands the same object out again.
		spark.GetComponent<Particle>().Setup(1);
		Host.Step(30);
		Assert.True(spark.transform.Find("Hit").gameObject.activeSelf);
		Host.Step(40);
		Assert.False(spark.activeSelf);
		Assert.Same(spark, sparks.Activate());
	}

	[Fact]
	public void PoolGrowsOnlyWhenExpandableAndTakesObjectsBackAfterTheirTime()
	{
		Func<bool, ObjectPool> pool = expandable =>
		{
			ObjectPool p = Go(typeof(ObjectPool)).GetComponent<ObjectPool>();
			p.prefab = new GameObject("Thing");
			// The list starts with one empty slot. The fixed pool returns null once its only
			// object is in use, and the growing pool adds a second.
			p.pool = new List<GameObject> { null };
			p.expandable = expandable;
			p.gameObject.SetActive(true);
			return p;
		};
		ObjectPool fixedSize = pool(false), growing = pool(true);
		GameObject first = fixedSize.Activate(Vector3.one, 0.5f);
		Assert.Null(fixedSize.Activate());
		Assert.NotSame(growing.Activate(), growing.Activate());
		Assert.Equal(2, growing.pool.Count);
		Assert.Equal(Vector3.one, first.transform.position);
		// A 0.5 s use is still active after 25 frames and off after 35.
		Host.Step(25);
		Assert.True(first.activeSelf);
		Host.Step(10);
		Assert.False(first.activeSelf);
		Assert.Same(first, fixedSize.Activate());
		// Handed back early and taken again, it keeps only its new use's time.
		first.SetActive(false);
		fixedSize.Activate(default, 0.5f);
		Host.Step(20);
		first.SetActive(false);
		fixedSize.Activate(default, 1f);
		Host.Step(20);
		Assert.True(first.activeSelf);
		Host.Step(45);
		Assert.False(first.activeSelf);
	}

	[Fact]
	public void FlasherBlinksEachFrameThenHoldsALongFlash()
	{
		Flasher f = Go(typeof(MeshRenderer), typeof(Flasher)).GetComponent<Flasher>();
		f.gameObject.SetActive(true);
		Renderer r = f.GetComponent<Renderer>();
		f.rends = new[] { r };
		MaterialPropertyBlock block = new MaterialPropertyBlock();
		Func<float> flash = () =>
		{
			r.GetPropertyBlock(block);
			return block.GetFloat("_DamageFlash");
		};
		int blinks = 0;
		// With no gap, the flash value is 5 straight away. Flashing is over after one frame, the
		// callback has run twice after two, and the value is 0 by 17 frames.
		f.StartCoroutine(f.Blink(0.2f, 0f, () => blinks++));
		Assert.Equal(5f, flash());
		Host.Step(1);
		Assert.False(f.Flashing);
		Host.Step(1);
		Assert.Equal(2, blinks);
		Host.Step(15);
		Assert.Equal(0f, flash());
		// A long flash of 0.1 s still reads 5 after 4 frames and is over after 8.
		f.StartCoroutine(f.FlashLong(0.1f));
		Host.Step(4);
		Assert.Equal(5f, flash());
		Host.Step(4);
		Assert.False(f.Flashing);
		// Steps 0.1 s apart over 0.25 s: on, off, on, then off for good.
		blinks = 0;
		f.StartCoroutine(f.Blink(0.25f, 0.1f, () => blinks++));
		Host.Step(60);
		Assert.Equal(2, blinks);
		Assert.False(f.Flashing);
	}
}
