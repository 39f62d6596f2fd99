/*
 * An Item that adds an icon sprite and a description key.
 */
using UnityEngine;

public class NormalItem : Item
{
    public Sprite icon;
    public string descriptionKey;
}
