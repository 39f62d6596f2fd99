/*
 * Keeps a key-to-text table loaded from a JSON text asset under Resources and looked up by key.
 * LoadScript replaces the whole table with one language's entries and falls back to the English
 * asset when the requested one is missing. Current reports the path that was loaded. Add inserts
 * extra entries but never overwrites one.
 */
using System.Collections.Generic;
using UnityEngine;

public static class Language
{
    private static Dictionary <string, string> gameScript = new Dictionary<string, string>();
    public static readonly string English = "Languages/English";

    public static string Current { get; private set; }

    public static void LoadScript(string language)
    {
        Current = language;
        TextAsset file = (TextAsset)Resources.Load(Current);
        if (file == null) { Current = English; file = (TextAsset)Resources.Load(Current); }

        //remove the previously loaded entries.
        gameScript.Clear();
        JsonLanguageData jsonLanguageData = JsonUtility.FromJson<JsonLanguageData>(file.text);
        // A key repeated in the file makes Dictionary.Add throw, and the entries before it stay in
        // the table.
        for(int i = 0; i < jsonLanguageData.data.Length; i++) { gameScript.Add(jsonLanguageData.data[i].key, jsonLanguageData.data[i].val); }

        //free memory.
        jsonLanguageData = null;
        Resources.UnloadAsset(file);
        System.GC.Collect();
    }
    public static string Read(string key)
    {
        if (gameScript.ContainsKey(key)) { return gameScript[key]; }
        // A missing key returns this placeholder text instead of throwing.
        return "Invalid Key Error";
    }
    public static bool Add(string key, string value)
    {
        if (gameScript.ContainsKey(key)) { return false; }
        gameScript.Add(key, value);
        return true;
    }

    /// <summary>
    /// JsonUtility needs a root object, so the file must hold a data array of key/val items.
    /// </summary>
    [System.Serializable]
    private class JsonLanguageData
    {
        public JsonLanguageItem[] data;
    }
    [System.Serializable]
    private class JsonLanguageItem
    {
        public string key;
        public string val;
    }
}
