/*
 * Holds save data in memory as five FileData slots, with FileID choosing the current one and
 * GetFile returning a slot. Slots start empty, and GetFile creates only slot 0 by itself.
 */
using System.Collections.Generic;

[System.Serializable]
public class GameData
{
    public FileData[] files = new FileData[5];
}

[System.Serializable]
public class FileData
{
    public int zenny;
    public long playtime;
    public List<NormalItem> normalItems = new List<NormalItem>();

    ////settings////
    public float darkness = 1;

    public List<int> openedChests = new List<int>();
    public List<int> lootedHoles = new List<int>();
}

public static class DataManager
{
    private static GameData data = new GameData();
    public static int FileID;

    public static void CreateFile(int id)
    {
        data.files[id] = new FileData();
    }

    public static FileData GetFile(int id = -1)
    {
        if (data.files[0] == null)
        {
            CreateFile(0);
        }
        // Slots other than 0 stay null until CreateFile has been called for them, and an id
        // outside 0 to 4 throws.
        return data.files[id < 0 ? FileID : id];    //-1 for current file
    }
}
