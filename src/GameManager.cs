/*
 * Keeps one persistent manager. On its first creation only, it loads the English script and
 * instantiates rewired, and it then handles global hotkeys every frame. The volume calls turn a
 * linear 0–1 level into a mixer decibel value and keep it in static fields, which PauseMenu reads
 * to seed its sliders.
 */
using UnityEngine;
using UnityEngine.Audio;
using UnityEngine.SceneManagement;

public class GameManager : MonoBehaviour
{
	public static GameManager Instance { get; private set; }
	public AudioMixer mixer;
	public GameObject rewired;

	public static float volBgm = 1.00f;
	public static float volSfx = 1.00f;
	public static float volVox = 1.00f;

	void Awake()
	{
		if (Instance != null && Instance != this)
		{
			Destroy(this.gameObject);
		}
		else
		{
			Instance = this;
			DontDestroyOnLoad(this.gameObject);

			Language.LoadScript(Language.English);

			Instantiate(rewired);
		}
	}

	void Update()
	{
		if (Input.GetKey(KeyCode.Escape))
		{
			Application.Quit();
		}

		// Quality and resolution keys are ignored while time is frozen, as it is with the pause
		// menu open.
		if (Time.timeScale > 0.0f)
		{
			if (Input.GetKeyDown(KeyCode.Alpha1)) QualitySettings.SetQualityLevel(2);
			if (Input.GetKeyDown(KeyCode.Alpha2)) QualitySettings.SetQualityLevel(1);
			if (Input.GetKeyDown(KeyCode.Alpha3)) QualitySettings.SetQualityLevel(0);

			if (Input.GetKeyDown(KeyCode.F1)) CameraRez.SetResolution(0);
			if (Input.GetKeyDown(KeyCode.F2)) CameraRez.SetResolution(2);
			if (Input.GetKeyDown(KeyCode.F3)) CameraRez.SetResolution(4);
			if (Input.GetKeyDown(KeyCode.F4))
			{
				CameraRez.FullScreen = !CameraRez.FullScreen;
			}
		}
	}

	public void SetMixerVolume(string mix, float vol)
	{
		// A level of 0.5 gives log10(0.5)·40 ≈ −12 dB, and any level of 0 or less is treated as
		// 0.001, which gives −120 dB.
		mixer.SetFloat(mix, Mathf.Log10(vol <= 0.0f ? 0.001f : vol) * 40.0f);

		switch (mix)
		{
			case "bgmVol": volBgm = vol; break;
			case "pauseVol": volSfx = vol; break;
			case "voxVol": volVox = vol; break;
		}
	}

	public void SetMixerVolumeDirect(string mix, float vol)
	{
		mixer.SetFloat(mix, vol);
	}

	public float GetMixerVolumeDirect(string mix)
	{
		float value;
		return mixer.GetFloat(mix, out value) ? value : 0.0f;
	}
}
