/*
 * Turns on one child particle system picked by index and, when oneShot is set, deactivates the
 * whole object once that system has finished. Disabling turns off every child system's object, so
 * the next Setup enables only the chosen one.
 */
using UnityEngine;

public class Particle : MonoBehaviour
{
    private ParticleSystem[] ps;
    private int par;
    private bool alive;
    public bool oneShot = true;

    private void Awake()
    {
        ps = GetComponentsInChildren<ParticleSystem>();
    }

    private void Update()
    {
        //If it's a one shot prefab, disable it after the particle system is not alive
        if (alive && oneShot)
        {
            if (!ps[par].IsAlive())
            {
                gameObject.SetActive(false);
            }
        }
    }

    private void OnDisable()
    {
        alive = false;
        //Disable all children
        for (int i = 0; i < ps.Length; i++)
        {
            ps[i].gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// n indexes the systems found in Awake, which include one on this object; lookAt left at the
    /// zero vector keeps the current rotation.
    /// </summary>
    public void Setup(int n, Vector3 lookAt = default)
    {
        par = n;
        ps[par].gameObject.SetActive(true);
        if (lookAt != default)
        {
            transform.rotation = Quaternion.LookRotation(lookAt - transform.position);
        }
        alive = true;
    }
}
