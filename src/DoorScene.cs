/*
 * On interaction, fades the screen, asks SceneHandler to load goToScene with goToID, and
 * optionally fades the music out.
 */
using UnityEngine;
using UnityEngine.Events;

public class DoorScene : MonoBehaviour, IInteractable
{
    public int myID;
    public int goToID;
    public string goToScene;
    public float fadeOutDuration;

    public bool fadeOutMusic = true;

    public void Interact()
    {
        // Two seconds to opaque, then 0.75 seconds back to clear, with no waits.
        Fader.Fade(2, 0.75f, 0, 0);
        SceneHandler.ChangeScene(goToScene, goToID);
        if (fadeOutMusic)
        {
            // A duration of zero or less falls back to 1.5 seconds.
            if (fadeOutDuration > 0)
            {
                Music.Instance.FadeOutMusic(fadeOutDuration);
            }
            else
            {
                Music.Instance.FadeOutMusic(1.5f);
            }
        }
    }
}
