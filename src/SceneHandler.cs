/*
 * Moves between scenes behind a fade using one persistent handler. ChangeScene records the target
 * in static fields, blocks input and starts a fade. At FadeMid the scene loads, the active-scene
 * change places the player at the door whose myID matches, and FadeEnd restores input. isChanging
 * keeps these handlers idle during fades started by other code.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class SceneHandler : MonoBehaviour
{
	public static SceneHandler Instance { get; private set; }
	private static string gotoScene = null;
	private static int gotoDoor = 0;
	private static bool isChanging;
	private static DoorScene[] doorsInScene;
	private static Transform doorTrans;
	
	void Awake ()
	{
		if (Instance != null && Instance != this)
		{
			Destroy(this.gameObject);
		}
		else
		{
			Instance = this;
			DontDestroyOnLoad(this.gameObject);
		}
	}
	
	void OnEnable()
	{
		Fader.FadeMid += MidFade;
		Fader.FadeEnd += EndFade;
		SceneManager.activeSceneChanged += PlayerPosition;
	}
	
	void OnDisable()
	{
		Fader.FadeMid -= MidFade;
		Fader.FadeEnd -= EndFade;
		SceneManager.activeSceneChanged -= PlayerPosition;
	}
	
	public static void ChangeScene(string sceneName, int doorID = -1)
	{
		Fader.Fade(0.75f, 0.75f, 0.0f, 0.0f, new Color(), true);
		gotoScene = sceneName;
		gotoDoor = doorID;
		InputController.disabled = true;
		isChanging = true;
	}

	private void MidFade()
	{
		if (isChanging)
		{
			SceneManager.LoadScene(gotoScene);
		}
	}
	
	private void EndFade()
	{
		if (isChanging)
		{
			InputController.disabled = false;
			isChanging = false;
		}
	}
	
	private void PlayerPosition(Scene oldScene, Scene newScene)
	{
		// A doorID of −1 leaves the player wherever the new scene puts it.
		if (isChanging && gotoDoor != -1)
		{
			doorsInScene = FindObjectsOfType<DoorScene>();
			for (int i = 0; i < doorsInScene.Length; i++)
			{
				if (doorsInScene[i].myID == gotoDoor)
				{
					doorTrans = doorsInScene[i].transform;
					break;
				}
			}

			// The player is placed 2 units out along the door's forward direction and turned to
			// face the same way as the door.
			Player.trans.position = doorTrans.position + (doorTrans.forward * 2.0f);
			Player.trans.rotation = doorTrans.rotation;
		}
	}
}
