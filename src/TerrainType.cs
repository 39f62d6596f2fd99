/*
 * Marks a collider with a surface kind for its ground and, separately, its walls. Enabled
 * instances are listed in Cache by collider so code holding a hit collider can find the surface.
 */
using System.Collections.Generic;
using UnityEngine;

[RequireComponent(typeof(Collider))]
public class TerrainType : MonoBehaviour
{
    public enum Surface
    {
        Normal,
        Grass,
        Sand,
        Water,
        Metal,
        Wood,
        SameAsSurface,
    }
    private Collider col;
    public static Dictionary<Collider, TerrainType> Cache = new Dictionary<Collider, TerrainType>();
    public Surface myType;
    public Surface myWall = Surface.SameAsSurface;

    private void Awake()
    {
        col = GetComponent<Collider>();
    }

    private void OnEnable()
    {
        // col is set in Awake, which runs before the first OnEnable; a second enabled instance on
        // the same collider makes Add throw.
        Cache.Add(col, this);
    }

    private void OnDisable()
    {
        Cache.Remove(col);
    }
}
