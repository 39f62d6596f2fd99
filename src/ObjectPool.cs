/*
 * Creates one inactive prefab copy per slot of the pool list under a parent, and Activate hands
 * out the first inactive copy, optionally moved and deactivated after a delay. When expandable and
 * every copy is active, Activate adds a new copy. Objects go back to the pool by being
 * deactivated; timers holds each object's pending deactivation coroutine.
 */
using System.Collections.Generic;
using System.Collections;
using UnityEngine;

public class ObjectPool : MonoBehaviour
{
    public GameObject prefab;
    public Transform poolParent;
    public List<GameObject> pool;
    public bool expandable;
    public bool renameWithNumber;

    private Dictionary<GameObject, Coroutine> timers = new Dictionary<GameObject, Coroutine>();

    private void Awake()
    {
        if (poolParent == null)
        {
            poolParent = new GameObject("Pool - " + prefab.name).transform;
        }
        // The list's inspector length sets the starting count; any entries already there are
        // replaced.
        for (int i = 0; i < pool.Count; i++)
        {
            pool[i] = Instantiate(prefab);
            pool[i].transform.parent = poolParent;
            if (renameWithNumber)
            {
                pool[i].name = prefab.name + i;
            }
            pool[i].SetActive(false);
        }
    }

    /// <summary>
    /// pos left at the zero vector keeps the object's position, so this cannot place an object
    /// exactly at the origin; timeToDestroy -1 means no timer.
    /// </summary>
    public GameObject Activate(Vector3 pos = default, float timeToDestroy = -1)
    {
        for (int i = 0; i < pool.Count; i++)
        {
            // A null slot is skipped without reaching the expansion branch, so a null last slot
            // stops the pool from growing on that call.
            if (pool[i] == null)
            {
                Debug.LogWarning("Pool object [" + i + "] is missing! Probably destroyed by accident.");
                continue;
            }
            else if (!pool[i].activeSelf)
            {
                // A timer left from an earlier use, handed back early, must not end this one.
                if (timers.TryGetValue(pool[i], out Coroutine old)) { StopCoroutine(old); }
                pool[i].SetActive(true);
                if (pos != default)
                {
                    pool[i].transform.position = pos;
                }
                if (timeToDestroy != -1)
                {
                    timers[pool[i]] = StartCoroutine(Deactivate(pool[i], timeToDestroy));
                }
                return pool[i];
            }
            else if (expandable && i + 1 == pool.Count)
            {
                // Reached only on the last slot after every earlier one was active; i then points
                // at the new entry. Example: with three active copies, index 3 is added and named
                // prefab name plus 3.
                i += 1;
                pool.Add(Instantiate(prefab));
                pool[i].transform.parent = poolParent;
                if (renameWithNumber)
                {
                    pool[i].name = prefab.name + i;
                }
                pool[i].SetActive(false);
                pool[i].SetActive(true);
                if (pos != default)
                {
                    pool[i].transform.position = pos;
                }
                if (timeToDestroy != -1)
                {
                    timers[pool[i]] = StartCoroutine(Deactivate(pool[i], timeToDestroy));
                }
                return pool[i];
            }
        }
        // Every copy is busy and the pool is not expandable.
        return null;
    }

    private IEnumerator Deactivate(GameObject obj, float t)
    {
        yield return new WaitForSeconds(t);
        obj.SetActive(false);
    }
}
