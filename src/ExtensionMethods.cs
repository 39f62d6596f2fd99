/*
 * Adds float.IsZero, which tests nearness to zero through Mathf.Approximately.
 */
using UnityEngine;

public static class ExtensionMethods
{
    public static bool IsZero(this float f)
    {
        return Mathf.Approximately(f, 0f);
    }
}
