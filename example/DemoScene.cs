// The demo scene: one of each thing the scripts offer, joined as a scene would join them, with
// blank placeholders for art. The player starts at the origin facing +z; see Layout below.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Reflection;
using TMPro;
using UnityEngine;
using UnityEngine.Audio;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// Builds the demo world in code. Register hands Host a builder for each scene name, Start puts the
/// scripts' statics back to a fresh program's values and then loads demoRuins, and Status gives one
/// line of state a frame. The builders only create objects and set fields; the behaviour comes from
/// the scripts they attach.
/// </summary>
public static class DemoScene
{
	// Layout (ground top at y 0, boxes axis-aligned): NPC (0,0,6), zenny hole (6,0,0), herb hole
	// (-6,0,0), door A (0,0,-8) and door B (-10,0,-8) both facing +z in front of the back wall
	// (z -9.5..-8.5, x -13..13), Amistal (20,0,20) with a radar of half size 8, elevator (-20,0,20).
	public static readonly Vector3 NpcPos = new Vector3(0f, 0f, 6f), ZennyHolePos = new Vector3(6f, 0f, 0f),
		HerbHolePos = new Vector3(-6f, 0f, 0f), DoorAPos = new Vector3(0f, 0f, -8f), DoorBPos = new Vector3(-10f, 0f, -8f),
		AmistalPos = new Vector3(20f, 0f, 20f);

	/// <summary>
	/// Made once and kept across loads: BuildRuins creates it only while this is null, and Start
	/// never clears it, so every reload of demoRuins gives MusicInit the same clip object.
	/// </summary>
	static AudioClip ruinsBgm;

	/// <summary>
	/// Start calls this after Host.Reset and before LoadScene, so both names are known by the time
	/// demoRuins loads.
	/// </summary>
	public static void Register()
	{
		// Must match the goToScene each door gets in Door, and the name Start loads; a door leads
		// back into this same scene.
		Host.RegisterScene("demoRuins", BuildRuins);
		Host.RegisterScene("sceneGameOver", BuildGameOver);
	}

	// A fresh program: the engine cleared, the scripts' static state as it starts, demoRuins loaded.
	public static void Start()
	{
		Host.Reset();
		HUDEnergy.upgradeEnergy = 0;
		HUDEnergy.energy = HUDEnergy.MaxEnergy;
		// Two slots, one for each of the two bars and two icons that BuildHud gives HUDWeapon.
		HUDWeapon.energy = new float[] { 300f, 300f };
		HUDWeapon.Weapon = 0;
		SplashMine.Count = 0;
		InputController.disabled = false;
		DataManager.FileID = 0;
		// Status reads DataManager.GetFile().zenny, so a file must exist before the first Status
		// call.
		DataManager.CreateFile(0);
		PlayerCamera.MOUSE = true;
		PlayerCamera.INVERSE_H = false;
		PlayerCamera.INVERSE_V = true;
		// A new two-slot array, so no WallCast from an earlier run is still held.
		PlayerCamera.hitWall = new WallCast[2];
		GameManager.volBgm = GameManager.volSfx = GameManager.volVox = 1f;
		Music.vol = 1f;
		PlayTime.Pause = false;
		PlayTime.Reset();
		PlayTime.Saved = 0;
		// The static caches are emptied so no entry made by an earlier run's objects carries over.
		InputController.Cache.Clear();
		Converser.Cache.Clear();
		TerrainType.Cache.Clear();
		WallCast.Cache.Clear();
		// A test may stop mid-fade, mid-door or mid-talk; a fresh program has no fade running, no
		// scene change pending and no listeners on the scripts' static events.
		BindingFlags hidden = BindingFlags.Static | BindingFlags.NonPublic;
		// Both members are static, so a null target is passed; isChanging is non-public, hence the
		// hidden flags.
		typeof(Fader).GetProperty("IsFading").SetValue(null, false);
		typeof(SceneHandler).GetField("isChanging", hidden).SetValue(null, false);
		// Every type in the scripts' assembly is scanned. A field-like static event keeps its
		// handlers in a non-public field of the same name, and setting that field to null drops
		// them all, such as DialogManager.OnEnd or EnemyRadar.OnRadar handlers left by the last
		// run's objects. An event with no such field gives null, and ?. skips it.
		foreach (Type t in typeof(Player).Assembly.GetTypes())
		{
			foreach (EventInfo e in t.GetEvents(hidden | BindingFlags.Public))
			{
				t.GetField(e.Name, hidden)?.SetValue(null, null);
			}
		}
		Register();
		// Loading comes last, after every static is reset and both builders are registered.
		Host.LoadScene("demoRuins");
	}

	// scene, player state and position, energy, zenny, paused, and the dialog text shown.
	public static string Status()
	{
		// With no player, state shows "-" and the position reads (0.00,0.00,0.00).
		Player p = Player.player;
		Vector3 v = p != null ? p.transform.position : Vector3.zero;
		DialogManager dm = DialogManager.Instance;
		string dialog = "";
		if (dm != null && dm.panel != null && dm.panel.Visible)
		{
			// As far as it is typed.
			TextMeshProUGUI t = dm.text.TextMP;
			// maxVisibleCharacters is clamped to 0..length: with "Hello there" (11 characters) a
			// value of 4 gives "Hell", 50 gives the whole line, and a negative value gives "".
			dialog = t.text.Substring(0, Math.Min(Math.Max(t.maxVisibleCharacters, 0), t.text.Length));
		}
		// Invariant culture keeps '.' as the decimal sign on any machine; paused reads "yes" only
		// when timeScale is exactly 0.
		return string.Format(CultureInfo.InvariantCulture, "scene={0} state={1} pos=({2:F2},{3:F2},{4:F2}) energy={5} zenny={6} paused={7} dialog=\"{8}\"",
			SceneManager.GetActiveScene().name, p != null ? p.currentState.ToString() : "-", v.x, v.y, v.z,
			HUDEnergy.energy, DataManager.GetFile().zenny, Time.timeScale == 0f ? "yes" : "no", dialog);
	}

	static void BuildRuins()
	{
		// An inactive holder: objects made under it don't get Awake or Update, and serve as
		// templates that the pools copy.
		GameObject prefabs = Go("Prefabs");
		prefabs.SetActive(false);

		// Managers (each keeps itself across loads; a second one from a reloaded scene goes).
		GameManager gm = Go("GameManager").AddComponent<GameManager>();
		gm.mixer = new AudioMixer();
		// Made under the inactive holder, so this manager object starts inactive too.
		gm.rewired = Go("Rewired Input Manager", prefabs.transform);
		gm.rewired.AddComponent<Rewired.InputManager>();
		Go("Fader").AddComponent<Fader>().fadeTexture = new Texture2D(1, 1);
		Go("CameraRez").AddComponent<CameraRez>();
		Go("SceneHandler").AddComponent<SceneHandler>();
		GameObject music = Go("Music");
		music.AddComponent<AudioSource>();
		music.AddComponent<Music>();
		BuildDialogManager();
		Go("EventSystem").AddComponent<EventSystem>();

		// The clip is an asset, the same one at each load, so music already on keeps playing.
		if (ruinsBgm == null)
		{
			// 441000 samples at Clip's 44100 Hz make a 10 s clip.
			ruinsBgm = Clip("ruins", 441000);
		}
		MusicInit mi = Go("MusicInit").AddComponent<MusicInit>();
		mi.bgm = ruinsBgm;
		mi.loopPoint = 88200;
		RenderSettings.skybox = new Material();
		Go("Skybox").AddComponent<SkyboxRotate>();

		// Ground, and the back wall that the camera sees through at the start.
		GameObject ground = Go("Ground");
		// A 200×1×200 box centred at y -0.5 puts the ground's top at y 0, as the Layout says.
		Box(ground, new Vector3(200f, 1f, 200f), new Vector3(0f, -0.5f, 0f));
		ground.AddComponent<TerrainType>().myType = TerrainType.Surface.Grass;
		// At z -9 with a 26×10×1 box raised by 5, the wall spans x -13..13, y 0..10 and z
		// -9.5..-8.5. The camera starts at (0,7,-13), the rig at y 7 plus the camera's local z
		// -13, so this wall stands between it and the player at the origin.
		GameObject wall = Go("Wall", null, 0f, 0f, -9f);
		wall.layer = LayerMask.NameToLayer("WallCast");
		Box(wall, new Vector3(26f, 10f, 1f), new Vector3(0f, 5f, 0f));
		TerrainType stone = wall.AddComponent<TerrainType>();
		stone.myWall = TerrainType.Surface.Metal;
		wall.AddComponent<MeshRenderer>();
		wall.AddComponent<WallCast>();
		// Two offsets for _MainTex: zero, and half a texture across.
		TextureOffsetMap map = wall.AddComponent<TextureOffsetMap>();
		map.material = new Material();
		map.properties = new[] { "_MainTex" };
		map.offset = new[] { Vector2.zero, new Vector2(0.5f, 0f) };
		// At y 0.25, a 0.5-high box centred on the object spans y 0..0.5 and rests on the ground.
		GameObject lift = Go("Elevator", null, -20f, 0.25f, 20f);
		Box(lift, new Vector3(4f, 0.5f, 4f), Vector3.zero);
		lift.AddComponent<Elevator>();

		// Pools, with their prefabs kept under the inactive holder.
		GameObject exp = Go("Explosion", prefabs.transform);
		Sphere(exp, 0.5f, true);
		exp.AddComponent<Explosion>();
		// Four explosions, expandable, copied from the template under the inactive holder.
		Pool(Go("Pool - Explosions"), exp, 4, true);
		GameObject mine = Go("SplashMine", prefabs.transform);
		mine.AddComponent<Rigidbody>();
		Sphere(mine, 0.5f, true);
		mine.AddComponent<Flasher>().rends = new Renderer[] { mine.AddComponent<MeshRenderer>() };
		mine.AddComponent<AudioSource>().clip = Clip("beep");
		// A child marking a point half a unit above the mine's origin.
		Go("ExplosionPoint", mine.transform, 0f, 0.5f, 0f);
		SplashMine sm = mine.AddComponent<SplashMine>();
		sm.waitExplode = 3f;
		sm.blinkBefore = 1f;
		sm.force = 4f;
		sm.explosionSettings = new ExplosionSettings { size = 8f, speed = 0.3f, attack = 20, attackKnockback = 1, hurtEnemies = true };
		// Four mines, not expandable; Start sets SplashMine.Count back to 0.
		Pool(Go("Pool - Splash Mines"), mine, 4, false);
		GameObject spark = Go("Spark", prefabs.transform);
		Go("Clank", spark.transform).AddComponent<ParticleSystem>();
		Go("Hit", spark.transform).AddComponent<ParticleSystem>();
		// Spark template with two particle children; the cane's pool in BuildPlayer copies it.
		spark.AddComponent<Particle>();

		// The pause menu and camera rig come first because BuildPlayer wires the player to both,
		// as well as to the spark template.
		BuildHud();
		GameObject pause = BuildPauseMenu();
		PlayerCamera cam = BuildCameraRig();
		BuildPlayer(cam, pause, spark);

		// Things to meet: holes, an NPC, two doors, an Amistal.
		ZennyItem zenny = ScriptableObject.CreateInstance<ZennyItem>();
		zenny.nameKey = "itemZennyName";
		zenny.getKey = "itemZennyGet";
		NormalItem herb = ScriptableObject.CreateInstance<NormalItem>();
		herb.nameKey = "itemHerbName";
		herb.getKey = "itemHerbGet";
		herb.descriptionKey = "itemHerbDesc";
		herb.icon = Art();
		// Ids 1 and 2 keep the holes apart. The zenny hole holds 50 and its line is "zennyInside";
		// the herb hole holds 1 and says its get line.
		Hole("Hole - Zenny", ZennyHolePos, 1, zenny, 50, "zennyInside");
		Hole("Hole - Herb", HerbHolePos, 2, herb, 1, "itemHerbGet");
		GameObject npc = Interactable("NPC", NpcPos, new Vector3(1f, 4f, 1f));
		// Branch 0 is npcHello and then npcHello2 (an exit line); branch 1 is the single exit line
		// npcAgain.
		Converser talk = Talker(npc, Conversation(new[] { Line("npcHello"), Line("npcHello2", true) }, new[] { Line("npcAgain", true) }));
		talk.dynamicStartConditions = new string[0];
		talk.changeOnRepeat = 1;
		// FocusPoint is 3.5 up, near the top of the NPC's 4-high box.
		npc.AddComponent<Talkable>().focusPoint = Go("FocusPoint", npc.transform, 0f, 3.5f, 0f).transform;
		// Door A (id 0) leads to id 1 and Door B (id 1) leads back to id 0, both in demoRuins, so
		// passing through a door reloads this scene.
		Door("Door A", DoorAPos, 0, 1);
		Door("Door B", DoorBPos, 1, 0);
		BuildAmistal(prefabs);
	}

	static void BuildGameOver()
	{
		GameObject cam = Go("Main Camera", null, 0f, 0f, -10f);
		cam.tag = "MainCamera";
		cam.AddComponent<Camera>();
		MusicInit mi = Go("MusicInit").AddComponent<MusicInit>();
		// 220500 samples at 44100 Hz make a 5 s clip.
		mi.bgm = Clip("gameOver", 220500);
		mi.loopPoint = -1;
		GameObject canvas = Go("Canvas");
		canvas.AddComponent<Canvas>();
		Go("GameOver", canvas.transform).AddComponent<Text>().text = "Game Over";
	}

	static void BuildDialogManager()
	{
		GameObject go = Go("DialogManager");
		go.AddComponent<Canvas>();
		go.AddComponent<CanvasScaler>().referenceResolution = new Vector2(1280f, 720f);
		// DialogManager.Awake gets its InputController with GetComponent, so it must sit on this
		// same object.
		go.AddComponent<InputController>();
		GameObject panel = Go("DialogPanel", go.transform);
		panel.AddComponent<Image>();
		panel.AddComponent<AudioSource>().clip = Clip("panel");
		DialogPanel dp = panel.AddComponent<DialogPanel>();
		dp.inTime = dp.outTime = 0.1f;
		dp.inSound = dp.outSound = Clip("panel");
		dp.position = new Vector3(0f, -250f, 0f);
		dp.size = new Vector2(1000f, 180f);
		AnimationCurve line = AnimationCurve.Linear(0f, 0f, 1f, 1f);
		// In and out use the same style and the same linear 0..1 curve, for both the position and
		// the fade.
		dp.positionTransition = new DialogPanel.TransitionPosition { inStyle = DialogPanel.PositionTransitions.Bottom, inCurve = line, outStyle = DialogPanel.PositionTransitions.Bottom, outCurve = line };
		dp.fadeTransition = new DialogPanel.TransitionFade { inStyle = DialogPanel.FadeTransitions.Fade, inCurve = line, outStyle = DialogPanel.FadeTransitions.Fade, outCurve = line };
		GameObject text = Go("DialogText", panel.transform);
		text.AddComponent<TextMeshProUGUI>();
		text.AddComponent<AudioSource>().clip = Clip("type");
		// Two AudioSources on the text object, one with the typing clip and one with the voice
		// clip.
		text.AddComponent<AudioSource>().clip = Clip("voice");
		DialogText dt = text.AddComponent<DialogText>();
		dt.typeTime = 0.03f;
		dt.sfxType = Clip("type");
		// Added once panel and text exist. Its Awake sets Instance, which DialogLine and Status
		// read, and hooks End to the panel's OnEndOut.
		DialogManager dm = go.AddComponent<DialogManager>();
		dm.panel = dp;
		dm.text = dt;
	}

	static void BuildHud()
	{
		GameObject hud = Go("HUD");
		hud.AddComponent<Canvas>();
		GameObject energy = Go("HUDEnergy", hud.transform);
		energy.AddComponent<AudioSource>().clip = Clip("spotted");
		foreach (string part in new[] { "EnergyBack", "Energy", "BarTop", "Spotted" })
		{
			// Spotted starts fully transparent (Color.clear); the other three start white.
			Go(part, energy.transform).AddComponent<Image>().color = part == "Spotted" ? Color.clear : Color.white;
		}
		energy.AddComponent<HUDEnergy>();
		GameObject weapon = Go("HUDWeapon", hud.transform);
		Go("Energy", weapon.transform).AddComponent<Image>();
		Go("BaseIcon", weapon.transform).AddComponent<Image>();
		HUDWeapon w = weapon.AddComponent<HUDWeapon>();
		// Two bars and two icons, matching the two energy slots Start gives HUDWeapon.
		w.bars = new[] { Go("BarInfinite", weapon.transform), Go("BarLimited", weapon.transform) };
		w.icons = new[] { Art(), Art() };
	}

	// The pause menu stands at z -1000, away from the world, on the UI layer: the cursor's forward
	// ray sees only the menu's colliders, which stand at local z 2 inside the cursor's bounds.
	static GameObject BuildPauseMenu()
	{
		GameObject root = Go("PauseMenu", null, 0f, 0f, -1000f);
		// The layer is set before any child is made, because Go copies the parent's layer at
		// creation; every part of the menu thus ends up on UI.
		root.layer = LayerMask.NameToLayer("UI");
		root.AddComponent<Canvas>();
		root.AddComponent<InputController>();
		PauseMenu m = root.AddComponent<PauseMenu>();
		m.aS = root.AddComponent<AudioSource>();
		m.sfx = Clips("menu", 3);
		m.bgScroll = Ui<RawImage>("Background", root, 0f, 0f, 5f);
		m.energyBack = Ui<Image>("EnergyBack", root, -6f, -4f).rectTransform;
		m.energyFront = Ui<Image>("Energy", root, -6f, -4f).rectTransform;
		m.ebTop = Ui<Image>("BarTop", root, -3f, -4f).rectTransform;
		m.labelTime = Ui<Text>("Time", root, 4f, -4f);
		m.labelZenny = Ui<Text>("Zenny", root, 7f, -4f);
		m.info = Ui<Text>("Info", root, 0f, -3.5f);
		m.tabTitleSprites = new Sprite[10];
		for (int i = 0; i < 10; i++)
		{
			m.tabTitleSprites[i] = Art();
		}
		string[] names = { "Equip", "Key", "Normal", "Map", "Options" };
		for (int i = 0; i < 5; i++)
		{
			// A fresh copy on each pass: the lambda captures tab, not i, so each tab calls SetTab
			// with its own index rather than the loop's final 5.
			int tab = i;
			// Tabs stand at x -8, -4, 0, 4 and 8, at y 5.
			m.tabs[i] = Ui<Image>("Tab" + names[i], root, -8f + 4f * i, 5f, 2f);
			Ui<Image>("Title", m.tabs[i].gameObject, 0f, 28f);
			Clickable(m.tabs[i].gameObject, new Vector3(3f, 0.8f, 1f), () => m.SetTab(tab));
			m.tabContents[i] = Go(names[i], root.transform);
			// Only Options (index 4) starts shown.
			m.tabContents[i].SetActive(i == 4);
		}
		GameObject normal = m.tabContents[2], options = m.tabContents[4];
		m.normalItems = new NormalItemDisplay[3];
		for (int i = 0; i < 3; i++)
		{
			// Three item slots, at x -6, -4 and -2.
			GameObject slot = Ui<Image>("Item" + i, normal, -6f + 2f * i, 1f, 2f).gameObject;
			EventTrigger et = slot.AddComponent<EventTrigger>();
			EventTrigger.Entry exit = new EventTrigger.Entry { eventID = EventTriggerType.PointerExit };
			// Leaving a slot calls OnCursorExit; the PointerEnter entry added below carries no
			// listener.
			exit.callback.AddListener(d => m.OnCursorExit());
			et.triggers.Add(new EventTrigger.Entry { eventID = EventTriggerType.PointerEnter });
			et.triggers.Add(exit);
			Box(slot, new Vector3(1.5f, 1.5f, 1f), Vector3.zero);
			m.normalItems[i] = slot.AddComponent<NormalItemDisplay>();
			m.normalItems[i].pauseMenu = m;
		}
		m.tempMap = Ui<Image>("Map", m.tabContents[3], 0f, 1f);
		m.tempMapText = Ui<Text>("MapName", m.tabContents[3], 0f, -1f);
		m.tempMapRuins = Art();
		// Bars at y 3, 2 and 1 for music, effects and voice, each slider calling its own menu
		// option.
		VolumeBar(options, "VolBarBGM", 3f, m.OptionSliderBGM);
		VolumeBar(options, "VolBarSFX", 2f, m.OptionSliderSFX);
		VolumeBar(options, "VolBarVOX", 1f, m.OptionSliderVOX);
		Vector3 small = new Vector3(2f, 0.6f, 1f);
		m.cameraText = Clickable(Ui<Text>("CameraInversion", options, -6f, -1f, 2f).gameObject, small, m.OptionCameraInversion).GetComponent<Text>();
		m.mouseText = Clickable(Ui<Text>("MouseCamera", options, -3f, -1f, 2f).gameObject, small, m.OptionMouseCamera).GetComponent<Text>();
		m.screenText = Clickable(Ui<Text>("FullScreen", options, 0f, -1f, 2f).gameObject, small, m.OptionScreen).GetComponent<Text>();
		// Resolution and quality each get a down button and an up button, stepping by -1 and +1.
		Clickable(Go("ResolutionDown", options.transform, 3f, -1f, 2f), small, () => m.OptionResolution(-1));
		Clickable(Go("ResolutionUp", options.transform, 6f, -1f, 2f), small, () => m.OptionResolution(1));
		Clickable(Go("QualityDown", options.transform, 3f, -2.5f, 2f), small, () => m.OptionQuality(-1));
		Clickable(Go("QualityUp", options.transform, 6f, -2.5f, 2f), small, () => m.OptionQuality(1));
		m.resolutionText = Ui<Text>("Resolution", options, 4.5f, -1.8f);
		m.qualityText = Ui<Text>("Quality", options, 4.5f, -3.3f);

		// The cursor starts at (0,-4) in the menu and, like every child, sits on the UI layer.
		GameObject cursor = Go("PauseCursor", root.transform, 0f, -4f, 0f);
		cursor.AddComponent<RectTransform>();
		cursor.AddComponent<InputController>();
		cursor.AddComponent<PauseArrowCollider>();
		cursor.AddComponent<PauseArrow>().speed = 10f;
		// Built inactive; the player holds it through p.pauseMenu.
		root.SetActive(false);
		return root;
	}

	static PlayerCamera BuildCameraRig()
	{
		GameObject rig = Go("CameraRig", null, 0f, 7f, 0f);
		rig.AddComponent<InputController>();
		PlayerCamera pc = rig.AddComponent<PlayerCamera>();
		// BuildPlayer looks this child up by name, so the two names must match.
		Go("Player Direction", rig.transform);
		// At local y -5 under a rig at y 7, these points sit 2 above the ground, 1.5 to each side.
		Go("WallCastL", rig.transform, -1.5f, -5f, 0f);
		Go("WallCastR", rig.transform, 1.5f, -5f, 0f);
		// 13 units behind the rig, tilted 5° down.
		GameObject cam = Go("Main Camera", rig.transform, 0f, 0f, -13f);
		cam.tag = "MainCamera";
		cam.transform.localRotation = Quaternion.Euler(5f, 0f, 0f);
		cam.AddComponent<Camera>();
		return pc;
	}

	// The player's transform stands at ground level; its controller's box spans y 0..4, x and z
	// -0.75..0.75. The interact ray starts at y 2 and reaches 3 units ahead.
	static void BuildPlayer(PlayerCamera cam, GameObject pause, GameObject spark)
	{
		GameObject go = Go("Player");
		go.tag = "Player";
		CharacterController cc = go.AddComponent<CharacterController>();
		cc.center = new Vector3(0f, 2f, 0f);
		cc.radius = 0.75f;
		cc.height = 4f;
		go.AddComponent<InputController>();
		go.AddComponent<AudioSource>();
		FacialExpression face = go.AddComponent<FacialExpression>();
		face.matMouth = new Material();
		face.matEyes = new Material();

		GameObject model = Go("Model", go.transform);
		// Swings run on layer 1 of PlayerController and the throw on layer 2.
		model.AddComponent<Animator>().runtimeAnimatorController = PlayerController();
		Renderer body = model.AddComponent<MeshRenderer>();
		model.AddComponent<AudioSource>();
		model.AddComponent<AudioSource>().clip = Clip("whoosh");
		// The cane is 1.3 ahead at y 2, beyond the body's 0.75 radius.
		GameObject cane = Go("Cane", model.transform, 0f, 2f, 1.3f);
		CapsuleCollider caneCol = cane.AddComponent<CapsuleCollider>();
		caneCol.isTrigger = true;
		caneCol.radius = 0.4f;
		// Starts off; the swing states' ColliderCtrl events turn it on and off.
		caneCol.enabled = false;
		cane.AddComponent<AudioSource>().clip = Clip("hit");
		// poolParent is replaced with a separate root object, so pooled sparks don't sit under the
		// moving cane.
		Pool(cane, spark, 3, true).poolParent = Go("Pool - Sparks").transform;
		PlayerCane pCane = cane.AddComponent<PlayerCane>();
		// Seven clips, clank0 to clank6.
		pCane.sfxHit = Clips("clank", 7);
		pCane.hits = new List<int>();
		PlayerCaneCollider pcc = model.AddComponent<PlayerCaneCollider>();
		pcc.sfxCaneSwing = Clips("swing", 3);
		pcc.caneCollider = caneCol;
		pcc.playerCane = pCane;
		pcc.face = face;
		pcc.caneSwingPar = new GameObject[3];
		for (int i = 0; i < 3; i++)
		{
			pcc.caneSwingPar[i] = Go("Swing" + (i + 1), model.transform, 0f, 2f, 1f);
			// The swing effect objects start hidden.
			pcc.caneSwingPar[i].SetActive(false);
		}
		// Ahead of the player's box, so a new mine doesn't touch the player at once.
		Go("PointSplashMine", model.transform, 0f, 1.5f, 2f);
		// With a mine's 0.5 radius, the PointSplashMine above covers z 1.5..2.5, clear of the
		// body's edge at 0.75.
		SpecialWeapons sw = model.AddComponent<SpecialWeapons>();
		sw.sfx = Clips("throw", 1);
		sw.energyCosts = new[] { 12 };
		GameObject head = Go("Head", model.transform, 0f, 3.5f, 0.6f);
		Sphere(head, 0.5f, true);
		// The head is a 0.5-radius trigger at y 3.5, 0.6 forward.
		head.AddComponent<PlayerHead>();

		// Player is added before the feet so each FootstepSound can be given it.
		Player p = go.AddComponent<Player>();
		foreach (float x in new[] { -0.4f, 0.4f })
		{
			// Negative x gives FootL and positive gives FootR: feet at x ±0.4, y 0.2.
			GameObject foot = Go(x < 0f ? "FootL" : "FootR", go.transform, x, 0.2f, 0f);
			Sphere(foot, 0.25f, true);
			foot.AddComponent<AudioSource>();
			FootstepSound fs = foot.AddComponent<FootstepSound>();
			fs.player = p;
			fs.playerTrans = go.transform;
		}
		p.rend = new[] { body };
		p.sfx = Clips("voice", 4);
		p.sfxFootstep = Clips("step", 7);
		p.bodyMat = new Material();
		// Found by the name BuildCameraRig gave it.
		p.playerDir = cam.transform.Find("Player Direction");
		p.playerCam = cam;
		// LookPoint sits 4.5 up and 3 behind the player.
		p.lookPoint = Go("LookPoint", go.transform, 0f, 4.5f, -3f).transform;
		p.pauseMenu = pause;
		p.caneCollider = caneCol;
		p.playerCaneCollider = pcc;
	}

	static void BuildAmistal(GameObject prefabs)
	{
		// A template under the inactive holder; the Amistal's pool copies it.
		GameObject minion = Go("AmistalSpawn", prefabs.transform);
		minion.tag = "Enemy";
		CharacterController mc = minion.AddComponent<CharacterController>();
		mc.height = 1f;
		Sphere(minion, 1f, true);
		// The renderer sits on a child named Model, the name Enemy.Awake looks up.
		minion.AddComponent<Flasher>().rends = new Renderer[] { Go("Model", minion.transform).AddComponent<MeshRenderer>() };
		AmistalSpawn spawn = minion.AddComponent<AmistalSpawn>();
		spawn.speed = 6f;
		spawn.hp = 10;

		GameObject go = Go("Amistal", null, AmistalPos.x, AmistalPos.y, AmistalPos.z);
		go.tag = "Enemy";
		CharacterController cc = go.AddComponent<CharacterController>();
		cc.center = new Vector3(0f, 2f, 0f);
		// Radius 1.5 and 4 high, centred at y 2: the controller spans y 0..4.
		cc.radius = 1.5f;
		cc.height = 4f;
		// The touch trigger has radius 2.5 around the body's centre, 1 beyond the controller's
		// 1.5.
		Sphere(go, 2.5f, true).center = new Vector3(0f, 2f, 0f);
		go.AddComponent<Flasher>().rends = new Renderer[] { Go("Model", go.transform, 0f, 2f, 0f).AddComponent<MeshRenderer>() };
		// Spawn goals stand 4 to each side and 4 up.
		Go("SpawnGoalR", go.transform, 4f, 4f, 0f);
		Go("SpawnGoalL", go.transform, -4f, 4f, 0f);
		go.AddComponent<AudioSource>().clip = Clip("spawn");
		// Three spawns, not expandable, kept under a separate root.
		Pool(go, minion, 3, false).poolParent = Go("Pool - Amistal Spawns").transform;
		Amistal a = go.AddComponent<Amistal>();
		a.hp = 60;
		a.attack = 10;
		a.attackKnockback = 1;
		GameObject radar = Go("Radar", go.transform);
		// Radius 8, the "half size 8" of the Layout.
		Sphere(radar, 8f, true);
		radar.AddComponent<EnemyRadar>();
		// Inside the touch trigger: pressed against the Amistal, the player is pushed off.
		GameObject push = Go("PushOff", go.transform);
		CapsuleCollider pc = push.AddComponent<CapsuleCollider>();
		pc.isTrigger = true;
		// 1.6 reaches 0.1 past the controller's 1.5 radius, well inside the 2.5 touch sphere.
		pc.radius = 1.6f;
		pc.height = 4f;
		pc.center = new Vector3(0f, 2f, 0f);
		push.AddComponent<PushPlayerOff>();
	}

	static void Hole(string name, Vector3 pos, int id, Item item, int quantity, string key)
	{
		// Each hole is a 1.5×4×1.5 box.
		GameObject go = Interactable(name, pos, new Vector3(1.5f, 4f, 1.5f));
		go.AddComponent<AudioSource>().clip = Clip("jingle");
		// Branch 0 is "nothingInside"; branch 1 is the key's line, whose eventIndex 0 fires
		// events[0] as it shows.
		Converser c = Talker(go, Conversation(new[] { Line("nothingInside", true) }, new[] { Line(key, true, 0) }));
		c.dynamicStartConditions = new[] { "anythingInside" };
		HoleItem hole = go.AddComponent<HoleItem>();
		hole.id = id;
		hole.item = item;
		hole.quantity = quantity;
		// This replaces Talker's empty array: DialogLine.OnStateEnter invokes converser.events[0],
		// which runs hole.Get.
		c.events = new[] { new UnityEvent() };
		c.events[0].AddListener(hole.Get);
	}

	static void Door(string name, Vector3 pos, int id, int to)
	{
		// A thin box, 0.5 deep, since the doors face +z.
		DoorScene d = Interactable(name, pos, new Vector3(2f, 4f, 0.5f)).AddComponent<DoorScene>();
		d.myID = id;
		d.goToID = to;
		d.goToScene = "demoRuins";
	}

	// A solid box on the Interactable layer standing on the ground.
	static GameObject Interactable(string name, Vector3 pos, Vector3 size)
	{
		GameObject go = Go(name, null, pos.x, pos.y, pos.z);
		go.layer = LayerMask.NameToLayer("Interactable");
		// Centred at half height so the box stands on pos: a 4-high box spans y 0..4 above it.
		Box(go, size, new Vector3(0f, size.y / 2f, 0f));
		return go;
	}

	static Converser Talker(GameObject go, RuntimeAnimatorController conversation)
	{
		go.AddComponent<Animator>().runtimeAnimatorController = conversation;
		Converser c = go.AddComponent<Converser>();
		// An empty array: lines with eventIndex -1 never read it, and Hole puts in its own.
		c.events = new UnityEvent[0];
		return c;
	}

	// Conversations: from "Idle", Next with Choice k starts branch k; each line goes on
	// with Next, and the last (an exit line) goes back to "Idle".
	static RuntimeAnimatorController Conversation(params DialogLine[][] branches)
	{
		RuntimeAnimatorController c = new RuntimeAnimatorController();
		AnimatorControllerLayer layer = Layer(c);
		AnimatorState idle = State(layer, "Idle", 1f);
		for (int k = 0; k < branches.Length; k++)
		{
			AnimatorState from = idle;
			foreach (DialogLine line in branches[k])
			{
				// State names carry the branch number, so the same key in two branches gives two
				// states, such as "0 npcHello" and "1 npcAgain".
				AnimatorState s = State(layer, k + " " + line.dialogKey, 1f);
				s.behaviours.Add(line);
				AnimatorStateTransition t = Link(from, s, DialogManager.ParamNext, AnimatorConditionMode.If, 0f);
				// Only the link out of Idle also tests Choice == k; later links wait on Next
				// alone. For the NPC: Idle, then (Next, Choice 0) to "0 npcHello", then (Next) to
				// "0 npcHello2", then (Next) back to Idle.
				if (from == idle)
				{
					t.conditions.Add(new AnimatorCondition { mode = AnimatorConditionMode.Equals, parameter = DialogManager.ParamChoice, threshold = k });
				}
				from = s;
			}
			// After the last line, Next returns to Idle; DialogManager sets Next on an exit line,
			// so the next talk starts from Idle.
			Link(from, idle, DialogManager.ParamNext, AnimatorConditionMode.If, 0f);
		}
		return c;
	}

	/// <summary>
	/// By default a line is not an exit and has -1, DialogLine's value for no event.
	/// </summary>
	static DialogLine Line(string key, bool exit = false, int eventIndex = -1)
	{
		DialogLine line = ScriptableObject.CreateInstance<DialogLine>();
		line.dialogKey = key;
		line.exitConversation = exit;
		line.eventIndex = eventIndex;
		return line;
	}

	// Every layer rests in "New State". Layer 1 swings (Swing1..3 on attack 1..3, back on 0), each
	// turning the cane on at 0.05 s and off before its end; layer 2 throws (SplashMine at 0.1 s).
	static RuntimeAnimatorController PlayerController()
	{
		RuntimeAnimatorController c = new RuntimeAnimatorController();
		AnimatorControllerLayer[] layers = new AnimatorControllerLayer[4];
		// Four layers, each with "New State" as states[0], the rest state read below.
		for (int i = 0; i < 4; i++)
		{
			layers[i] = Layer(c);
			State(layers[i], "New State", 1f);
		}
		AnimatorState rest = layers[1].states[0], from = rest;
		float[] lengths = { 0.45f, 0.6f, 0.85f };
		for (int n = 1; n <= 3; n++)
		{
			AnimatorState swing = State(layers[1], "Swing" + n, lengths[n - 1]);
			// The chain runs from rest on attack 1 to Swing1, on attack 2 to Swing2, on attack 3
			// to Swing3, and each swing links back to rest on attack 0.
			Link(from, swing, "attack", AnimatorConditionMode.Equals, n);
			Link(swing, rest, "attack", AnimatorConditionMode.Equals, 0f);
			// A combo leaves the swing before its end: the cane goes off first, so each swing hits anew.
			Event(swing, 0f, "ColliderCtrl", 0);
			Event(swing, 0.05f, "ColliderCtrl", n);
			// 0.05 s before each end: at 0.40, 0.55 and 0.80 s for swings of 0.45, 0.6 and 0.85 s.
			Event(swing, lengths[n - 1] - 0.05f, "ColliderCtrl", 0);
			from = swing;
		}
		AnimatorState idle = layers[2].states[0], mine = State(layers[2], "SplashMine", 0.25f);
		Link(idle, mine, "attackSpecial", AnimatorConditionMode.Equals, 1f);
		// Back only when the player clears attackSpecial (0.3 s): an exit at 0.25 s would find it
		// still 1 and throw again.
		Link(mine, idle, "attackSpecial", AnimatorConditionMode.Equals, 0f);
		// At 0.1 s into the 0.25 s state, calls SplashMine with 0.
		Event(mine, 0.1f, "SplashMine", 0);
		return c;
	}

	static AnimatorControllerLayer Layer(RuntimeAnimatorController c)
	{
		// Named by its index before it is added, so the first layer is "Layer 0".
		AnimatorControllerLayer layer = new AnimatorControllerLayer { name = "Layer " + c.layers.Count };
		c.layers.Add(layer);
		return layer;
	}

	static AnimatorState State(AnimatorControllerLayer layer, string name, float length)
	{
		AnimatorState s = new AnimatorState { name = name, length = length };
		layer.states.Add(s);
		return s;
	}

	static AnimatorStateTransition Link(AnimatorState from, AnimatorState to, string parameter, AnimatorConditionMode mode, float threshold)
	{
		// One condition per link; Conversation adds a second one to the links out of Idle.
		AnimatorStateTransition t = new AnimatorStateTransition { destinationState = to };
		t.conditions.Add(new AnimatorCondition { mode = mode, parameter = parameter, threshold = threshold });
		from.transitions.Add(t);
		return t;
	}

	static void Event(AnimatorState s, float time, string function, int arg)
	{
		// Each event names a function and passes one int.
		s.events.Add(new AnimationEvent { time = time, functionName = function, intParameter = arg });
	}

	// Joins: a Button (with a box for the pause cursor) and a Slider, each calling the menu.
	static GameObject Clickable(GameObject go, Vector3 size, UnityAction call)
	{
		// The box is centred on the object and is what the pause cursor hits.
		Box(go, size, Vector3.zero);
		go.AddComponent<Button>().onClick.AddListener(call);
		return go;
	}

	static void VolumeBar(GameObject parent, string name, float y, UnityAction<float> call)
	{
		GameObject go = Go(name, parent.transform, 0f, y, 2f);
		Box(go, new Vector3(6f, 0.6f, 1f), Vector3.zero);
		go.AddComponent<Slider>().onValueChanged.AddListener(call);
	}

	static ObjectPool Pool(GameObject go, GameObject prefab, int count, bool expandable)
	{
		ObjectPool p = go.AddComponent<ObjectPool>();
		p.prefab = prefab;
		// poolParent defaults to the holder itself; callers may replace it.
		p.poolParent = go.transform;
		// The list starts with count null entries, not objects: for the explosions, 4 nulls.
		p.pool = new List<GameObject>(new GameObject[count]);
		p.expandable = expandable;
		return p;
	}

	static T Ui<T>(string name, GameObject parent, float x, float y, float z = 0f) where T : Component
	{
		// The child takes the parent's layer through Go.
		return Go(name, parent.transform, x, y, z).AddComponent<T>();
	}

	static GameObject Go(string name, Transform parent = null, float x = 0f, float y = 0f, float z = 0f)
	{
		GameObject go = new GameObject(name);
		if (parent != null)
		{
			// false keeps the given position local. The layer is copied once, so a later change on
			// the parent doesn't reach children made before it.
			go.transform.SetParent(parent, false);
			go.layer = parent.gameObject.layer;
		}
		go.transform.localPosition = new Vector3(x, y, z);
		return go;
	}

	static BoxCollider Box(GameObject go, Vector3 size, Vector3 center)
	{
		BoxCollider b = go.AddComponent<BoxCollider>();
		b.size = size;
		b.center = center;
		return b;
	}

	static SphereCollider Sphere(GameObject go, float radius, bool trigger)
	{
		SphereCollider s = go.AddComponent<SphereCollider>();
		s.radius = radius;
		s.isTrigger = trigger;
		return s;
	}

	static AudioClip Clip(string name, int samples = 4410)
	{
		// Mono, 44100 Hz, not streamed: the default 4410 samples last 0.1 s.
		return AudioClip.Create(name, samples, 1, 44100, false);
	}

	static AudioClip[] Clips(string name, int count)
	{
		AudioClip[] clips = new AudioClip[count];
		for (int i = 0; i < count; i++)
		{
			// Names are numbered from 0: Clips("menu", 3) gives menu0, menu1 and menu2.
			clips[i] = Clip(name + i);
		}
		return clips;
	}

	static Sprite Art()
	{
		// A blank 16×16 texture, using the full rect, with the pivot at its centre.
		return Sprite.Create(new Texture2D(16, 16), new Rect(0f, 0f, 16f, 16f), new Vector2(0.5f, 0.5f));
	}
}
