/*
 * Applies one entry of the offset table to every listed texture property of a material, and puts
 * entry 0 back when the application quits.
 */
using UnityEngine;

public class TextureOffsetMap : MonoBehaviour
{
    public Material material;
    public string[] properties;
    public Vector2[] offset;

    public int Index { get; private set; }

    private void OnApplicationQuit()
    {
        Set(0);
    }

    /// <summary>
    /// index must be valid for offset; with no properties listed, only Index changes.
    /// </summary>
    public void Set(int index)
    {
        for (int i = 0; i < properties.Length; i++)
        {
            material.SetTextureOffset(properties[i], offset[index]);
        }
        Index = index;
    }
}
