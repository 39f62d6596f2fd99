/*
 * Scene marker holding the clip and sample loop point that Music plays.
 */
using UnityEngine;

public class MusicInit : MonoBehaviour
{
	public AudioClip bgm = null;
	public int loopPoint = 0;
}
