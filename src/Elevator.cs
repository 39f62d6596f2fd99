/*
 * Moves the object along its local up axis at sp units per second and reverses direction every
 * second.
 */
using System.Collections;
using UnityEngine;

public class Elevator : MonoBehaviour
{
    public float sp = 10;

    private void Start()
    {
        StartCoroutine(ChangeDir());
    }

    private void Update()
    {
        transform.Translate(Vector3.up * sp * Time.deltaTime);
    }

    /// <summary>
    /// Each run flips sp after one second and starts a fresh copy of itself, so the cycle repeats
    /// while the object stays active.
    /// </summary>
    private IEnumerator ChangeDir()
    {
        yield return new WaitForSeconds(1);
        sp = -sp;
        StartCoroutine(ChangeDir());
    }
}
