using System.Collections.Generic;

/// <summary>
/// An enemy difficulty of the AIConfig form; a higher row is faster.
/// </summary>
public class AIData
{
    public int id;
    public float speed;
    public float rotatespeed;

    public static Dictionary<int, AIData> aiconfig;

    public static void ReadForm(string formName)
    {
        aiconfig = ReadTable.ReadFormData<AIData>(formName);
    }
}
