/*
 * Runs the pause screen while its object is active. Enabling it raises Pause(true), stops time,
 * stores the live SFX mixer level in pauseVol and mutes sfxVol, then refreshes the energy bar,
 * item slots and option labels; disabling it reverses these steps. Start(1) begins a fade, and
 * Close, which is subscribed to FadeMid only while the menu is open, then deactivates the object.
 * The Option methods flip a setting, relabel it and play a sound.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class PauseMenu : MonoBehaviour
{
	/// <summary>
	/// The enum values index tabs, tabContents, tabTitles and tabTitlesRT, so the enum order must
	/// match the inspector arrays.
	/// </summary>
	private enum Tab:int { Equip, Key, Normal, Map, Options }

	private Tab currentTab;
	public AudioSource aS;
	public AudioClip[] sfx;
	private InputController input;

	public RawImage bgScroll;
	private float bgScrollVal;
	public RectTransform energyBack;
	public RectTransform energyFront;
	public RectTransform ebTop;
	public Text labelTime;
	public Text labelZenny;
	public Text info;
	public NormalItemDisplay[] normalItems;
	public Image tempMap;
	public Text tempMapText;
	public Sprite tempMapRuins;
	public Text cameraText;
	public Text mouseText;
	public Text screenText;
	public Text resolutionText;
	public Text qualityText;

	private int quality;
	private int resolution;

	private float fadeTime = 0.2f;
	public Image[] tabs = new Image[Enum.GetNames(typeof(Tab)).Length];
	/// <summary>
	/// The first half holds each tab's normal title sprite and the second half its focused sprite,
	/// read at index tab + tab count.
	/// </summary>
	public Sprite[] tabTitleSprites = new Sprite[2 * Enum.GetNames(typeof(Tab)).Length];
	private Image[] tabTitles = new Image[Enum.GetNames(typeof(Tab)).Length];
	private RectTransform[] tabTitlesRT = new RectTransform[Enum.GetNames(typeof(Tab)).Length];
	public GameObject[] tabContents = new GameObject[Enum.GetNames(typeof(Tab)).Length];

	private string[] onOff = { "On", "Off" };

	public delegate void PauseHandler(bool p);
	public static event PauseHandler Pause;

	void Awake()
	{
		currentTab = Tab.Options;
		input = GetComponent<InputController>();
		for (int i = 0; i < tabTitles.Length; i++)
		{
			// Each tab needs a child named Title; without one, Find returns null and Awake throws.
			tabTitles[i] = tabs[i].transform.Find("Title").GetComponent<Image>();
			tabTitlesRT[i] = tabs[i].transform.Find("Title").GetComponent<RectTransform>();
		}
		// Because currentTab is already Options, −1 only shows that tab's content and styles the
		// tab strip, with no sound.
		SetTab(-1);

		if (SceneManager.GetActiveScene().name == "demoRuins")
		{
			tempMap.sprite = tempMapRuins;
			tempMapText.text = "Nowhere Ruins";
		}

		cameraText.text = PlayerCamera.INVERSE_V ? onOff[0] : onOff[1];

		transform.Find("Options/VolBarBGM").GetComponent<Slider>().value = GameManager.volBgm;
		transform.Find("Options/VolBarSFX").GetComponent<Slider>().value = GameManager.volSfx;
		transform.Find("Options/VolBarVOX").GetComponent<Slider>().value = GameManager.volVox;
	}

	void OnEnable()
	{
		Fader.FadeMid += Close;
		if (Pause != null)
		{
			Pause(true);
		}
		Time.timeScale = 0.0f;
		// The order matters: the live SFX level is copied into pauseVol before sfxVol is set to 0
		// (−120 dB), and OnDisable copies it back.
		GameManager.Instance.SetMixerVolumeDirect("pauseVol", GameManager.Instance.GetMixerVolumeDirect("sfxVol"));
		GameManager.Instance.SetMixerVolume("sfxVol", 0.0f);
		Fader.Fade(0.0f, fadeTime, 0.0f, 0.0f, new Color(), false);

		energyBack.sizeDelta = new Vector2(HUDEnergy.MaxEnergy, energyBack.sizeDelta.y);
		// An upgradeEnergy of 32 puts the top cap at x 448.
		ebTop.anchoredPosition = new Vector2(416 + HUDEnergy.upgradeEnergy, ebTop.anchoredPosition.y);

		int normalCount = DataManager.GetFile(-1).normalItems.Count;
		for (int i = 0; i < normalItems.Length; i++)
		{
			// Slots past the owned count get null and hide, so with 3 items, slot 3 onward is
			// empty.
			normalItems[i].Fill(i >= normalCount ? null : DataManager.GetFile(-1).normalItems[i]);
		}

		mouseText.text = PlayerCamera.MOUSE ? onOff[0] : onOff[1];
		screenText.text = CameraRez.FullScreen ? onOff[0] : onOff[1];
		resolution = CameraRez.SizeIndex;
		resolutionText.text = CameraRez.GetSizeLabel(resolution);
		quality = QualitySettings.GetQualityLevel();
		qualityText.text = QualitySettings.names[quality];
	}

	void OnDisable()
	{
		info.text = string.Empty;
		Fader.FadeMid -= Close;
		if (Pause != null)
		{
			Pause(false);
		}
		Time.timeScale = 1.0f;
		GameManager.Instance.SetMixerVolumeDirect("sfxVol", GameManager.Instance.GetMixerVolumeDirect("pauseVol"));
	}

	void Update()
	{
		if (input.Start(1) && !Fader.IsFading)
		{
			Fader.Fade(fadeTime, 0.0f, 0.0f, 0.0f, new Color(), true);
			aS.clip = sfx[2];
			aS.Play();
		}

		// Scrolls at 0.25 UV per real second, one full cycle every 4 s. The clamp keeps a minimum
		// step and caps the jump after a stall, and %= keeps the offset within [0,1).
		bgScrollVal += 0.25f * Mathf.Clamp(Time.unscaledDeltaTime, 0.00009f, Time.maximumDeltaTime);
		bgScroll.uvRect = new Rect((bgScrollVal %= 1.0f), -bgScrollVal, bgScroll.uvRect.width, bgScroll.uvRect.height);

		energyFront.sizeDelta = new Vector2(HUDEnergy.energy, energyFront.sizeDelta.y);
		labelZenny.text = DataManager.GetFile(-1).zenny.ToString();
		labelTime.text = PlayTime.Format();
	}

	private void Close()
	{
		gameObject.SetActive(false);
	}

	public void SetTab(int tab)
	{
		// A tab of −1 refreshes the current tab, and choosing the tab that is already open returns
		// at once with no sound.
		if (tab != -1)
		{
			if (currentTab.Equals((Tab)tab))
			{
				return;
			}
			tabContents[(int)currentTab].SetActive(false);
			currentTab = (Tab)tab;
			aS.clip = sfx[0];
			aS.Play();
		}
		tabContents[(int)currentTab].SetActive(true);

		// Every tab is reset to clear with its title at y 28, and then the focused tab is made
		// white with its title lowered to y 16.
		for (int i = 0; i < tabs.Length; i++)
		{
			tabs[i].color = Color.clear;
			Vector3 tempPos = tabTitlesRT[i].localPosition;
			tempPos.y = 28;
			tabTitlesRT[i].localPosition = tempPos;
			tabTitles[i].sprite = tabTitleSprites[i];
		}

		int tabFocus = (int)currentTab;
		tabs[tabFocus].color = Color.white;
		Vector3 tempPos2 = tabTitlesRT[tabFocus].localPosition;
		tempPos2.y = 16;
		tabTitlesRT[tabFocus].localPosition = tempPos2;
		tabTitles[tabFocus].sprite = tabTitleSprites[tabFocus + Enum.GetNames(typeof(Tab)).Length];

		info.text = string.Empty;
	}

	/// <summary>
	/// NormalItemDisplay calls this with item descriptions, and the sound is skipped during fades.
	/// </summary>
	public void OnCursorEnter(string description)
	{
		info.text = description;
		if (!Fader.IsFading)
		{
			aS.clip = sfx[0];
			aS.Play();
		}
	}

	public void OnCursorExit()
	{
		info.text = string.Empty;
	}

	public void OptionInput()
	{
	}

	public void OptionCameraInversion()
	{
		PlayerCamera.INVERSE_V = !PlayerCamera.INVERSE_V;
		cameraText.text = PlayerCamera.INVERSE_V ? onOff[0] : onOff[1];
		// sfx[1] marks a setting turned on and sfx[2] one turned off; the other toggles follow the
		// same rule.
		aS.clip = PlayerCamera.INVERSE_V ? sfx[1] : sfx[2];
		aS.Play();
	}

	public void OptionMouseCamera()
	{
		PlayerCamera.MOUSE = !PlayerCamera.MOUSE;
		mouseText.text = PlayerCamera.MOUSE ? onOff[0] : onOff[1];
		aS.clip = PlayerCamera.MOUSE ? sfx[1] : sfx[2];
		aS.Play();
	}

	public void OptionScreen()
	{
		CameraRez.FullScreen = !CameraRez.FullScreen;
		screenText.text = CameraRez.FullScreen ? onOff[0] : onOff[1];
		aS.clip = CameraRez.FullScreen ? sfx[1] : sfx[2];
		aS.Play();
	}

	public void OptionResolution(int val)
	{
		aS.clip = val > 0 ? sfx[1] : sfx[2];
		resolution += val;
		// Past either end the index wraps, and the sound follows the new index. With 5 sizes, 4 +
		// 1 becomes 0 and plays sfx[2], as a step down would.
		if (resolution < 0) { resolution = CameraRez.SizeCount - 1; aS.clip = sfx[1]; }
		if (resolution > CameraRez.SizeCount - 1) { resolution = 0; aS.clip = sfx[2]; }
		CameraRez.SetResolution(resolution);
		resolutionText.text = CameraRez.GetSizeLabel(resolution);
		aS.Play();
	}

	public void OptionQuality(int val)
	{
		aS.clip = val > 0 ? sfx[1] : sfx[2];
		quality += val;
		// Quality cycles over levels 0–2 only, with the same wrap rule as resolution.
		if (quality < 0) { quality = 2; aS.clip = sfx[1]; }
		if (quality > 2) { quality = 0; aS.clip = sfx[2]; }
		QualitySettings.SetQualityLevel(quality);
		qualityText.text = QualitySettings.names[quality];
		aS.Play();
	}

	public void OptionSliderBGM(float newVal)
	{
		GameManager.Instance.SetMixerVolume("bgmVol", newVal);
	}

	public void OptionSliderSFX(float newVal)
	{
		// While the menu is open, the SFX level lives in pauseVol, so this change is heard once
		// OnDisable copies it back to sfxVol. The pauseVol case also stores the level in
		// GameManager.volSfx.
		GameManager.Instance.SetMixerVolume("pauseVol", newVal);
	}

	public void OptionSliderVOX(float newVal)
	{
		GameManager.Instance.SetMixerVolume("voxVol", newVal);
	}

	public void OptionBGM(float newVal)
	{
	}
}
