/*
 * Plays a footstep clip when this trigger touches a collider listed in TerrainType.Cache, picking
 * the clip by that terrain's type and the volume from the player's foot pressure. The hitGround
 * flag blocks further plays until 0.1 seconds after leaving such a collider.
 */
using UnityEngine;
using System.Collections;

public class FootstepSound : MonoBehaviour
{
    AudioSource audioSource;
    public Player player;
    public Transform playerTrans;
    bool hitGround = false;
    WaitForSeconds waitForPlay = new WaitForSeconds(0.1f);

    void Start()
    {
        audioSource = GetComponent<AudioSource>();
    }

    //play audio sound if foot hit ground
    void OnTriggerEnter(Collider other)
    {
        // If the raycast misses, height keeps this value, so the ground check passes only for a
        // player above 3998.
        float height = 4000;

        // Casts straight down from 1 unit above the foot, up to 3 units, against this one collider
        // only.
        Ray ray = new Ray(new Vector3(transform.position.x, transform.position.y + 1, transform.position.z), -Vector3.up);//find the ground height below the foot
        RaycastHit hit;
        if (other.Raycast(ray, out hit, 3))
            height = hit.point.y;

        if (TerrainType.Cache.ContainsKey(other))
        {
            if (!hitGround)
            {
                // For example, with the player at y 10, a hit at 11.5 plays a sound but a hit at
                // 12.5 does not.
                if (height <= playerTrans.position.y + 2)
                {
                    hitGround = true;
                    //play sound based on terrain type
                    audioSource.clip = player.sfxFootstep[(int)TerrainType.Cache[other].myType];
                    // Volume stays between 0.3 and 1.
                    var pressure = Mathf.Clamp(player.FootPressure, 0.3f, 1);
                    if (Time.timeSinceLevelLoad > 1)//avoid footsteps on spawn
                        audioSource.PlayOneShot(audioSource.clip, pressure);
                }
            }
        }
    }

    void OnTriggerExit(Collider other)
    {
        if (TerrainType.Cache.ContainsKey(other))
        {
            // An exit followed by re-entry within 0.1 seconds plays no second sound, because the
            // flag is still set.
            StartCoroutine(CanPlay());
        }
    }

    IEnumerator CanPlay()
    {
        yield return waitForPlay;
        hitGround = false;
    }
}
