using UnityEngine;

/// <summary>
/// Trigger on a child of an enemy that tells it when the player comes in and leaves.
/// </summary>
public class EnemyRadar : MonoBehaviour
{
    public delegate void RadarHandler(bool spotted, bool playSound);
    public static event RadarHandler OnRadar;

    private Enemy enemy;
    private bool spotted;

    void Awake()
    {
        enemy = GetComponentInParent<Enemy>();
    }

    void OnTriggerEnter(Collider other)
    {
        if (other.GetComponent<Player>() != null)
        {
            spotted = true;
            enemy.PlayerFound();
            if (OnRadar != null)
            {
                OnRadar(true, true);
            }
        }
    }

    void OnTriggerExit(Collider other)
    {
        // Only a sighting ends, so an exit after OnDisable has un-spotted doesn't un-spot twice.
        if (spotted && other.GetComponent<Player>() != null)
        {
            spotted = false;
            enemy.PlayerLost();
            if (OnRadar != null)
            {
                OnRadar(false, true);
            }
        }
    }

    void OnDisable()
    {
        // An enemy leaving play while it sees the player un-spots silently.
        if (spotted && OnRadar != null)
        {
            OnRadar(false, false);
        }
        spotted = false;
    }
}
