/*
 * Plays scene music through one persistent AudioSource. After each active-scene change it looks
 * for a MusicInit and plays that clip from that loop point. FixedUpdate gives an intro followed by
 * a loop: once playback passes loopPoint, a wrap back to the start jumps to loopPoint instead. The
 * static vol is the full level that fades and new clips return to.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using System.Collections;

public class Music : MonoBehaviour
{
	public static Music Instance { get; private set; }

	private AudioSource music;
	private int loopPoint;
	private bool canLoop;

	public static float vol = 1.0f;

	void Awake()
	{
		if (Instance != null && Instance != this)
		{
			Destroy(this.gameObject);
			// Disabled, the copy neither subscribes nor runs FixedUpdate before it goes.
			enabled = false;
		}
		else
		{
			Instance = this;
			DontDestroyOnLoad(this.gameObject);
			music = GetComponent<AudioSource>();
			music.volume = vol;
		}
	}

	void OnEnable()
	{
		SceneManager.activeSceneChanged += OnSceneChanged;
	}

	void OnDisable()
	{
		SceneManager.activeSceneChanged -= OnSceneChanged;
	}

	void FixedUpdate()
	{
		// With loopPoint −1, canLoop is set at once, but timeSamples never drops below −1, so no
		// jump happens.
		if (music.timeSamples > loopPoint && !canLoop)
		{
			canLoop = true;
		}
		if (music.timeSamples < loopPoint && canLoop)
		{
			music.timeSamples = loopPoint;
		}
	}

	private void OnSceneChanged(Scene oldScene, Scene newScene)
	{
		FindMusic();
	}

	private void FindMusic()
	{
		MusicInit musicInit = FindObjectOfType<MusicInit>();
		if (musicInit != null)
		{
			PlayMusic(musicInit.bgm, musicInit.loopPoint);
		}
	}

	public void PlayMusic(AudioClip mus, int lp)
	{
		// A fade still under way was the old scene's: it ends here, back at full volume.
		StopAllCoroutines();
		music.volume = vol;

		// A request for the clip already loaded keeps it playing from its current position.
		if (music.clip == mus) return;

		StopMusic();
		loopPoint = lp;
		music.clip = mus;
		music.loop = lp != -1;
		music.Play();
	}

	public void StopMusic()
	{
		music.Stop();
		music.clip = null;
		music.timeSamples = 0;
		loopPoint = 0;
		canLoop = false;
	}

	public void FadeOutMusic(float dur = 1.5f)
	{
		StartCoroutine(CoFadeOutMusic(dur));
	}

	private IEnumerator CoFadeOutMusic(float duration)
	{
		while (music.volume > 0.0f)
		{
			// Volume drops by vol/duration per second (1/1.5 ≈ 0.67), so it reaches 0 after
			// duration. It uses scaled time, so it stalls while timeScale is 0.
			music.volume -= Time.deltaTime * (vol / duration);
			yield return null;
		}
		StopMusic();
		music.volume = vol;
	}

	public void ChangeVolume(float newVol)
	{
		vol = newVol;
		music.volume = vol;
	}
}
