/*
 * Lets other code turn an object's renderer on or off, finding it through Cache by transform while
 * the component is enabled.
 */
using System.Collections.Generic;
using UnityEngine;

public class WallCast : MonoBehaviour
{
    private Renderer rend;
    public static readonly Dictionary<Transform, WallCast> Cache = new Dictionary<Transform, WallCast>();

    private void Awake()
    {
        rend = GetComponent<Renderer>();
    }

    private void OnEnable()
    {
        // A transform can hold only one enabled WallCast here; a second one makes Add throw.
        Cache.Add(transform, this);
    }

    private void OnDisable()
    {
        Cache.Remove(transform);
    }

    public void SetRenderer(bool onOff)
    {
        rend.enabled = onOff;
    }
}
