using UnityEngine;

public class Item : ScriptableObject
{
    public string nameKey;
    /// <summary>
    /// GetItem adds this key at run time, filled from the getItem text with the item's name.
    /// </summary>
    public string getKey;
}
