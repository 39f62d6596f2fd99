/// <summary>
/// Zenny: its quantity goes to the save file's count, and it gets no generated get line.
/// </summary>
public class ZennyItem : Item
{
}
