using System.Collections.Generic;
using System.IO;
using Newtonsoft.Json;
using UnityEngine;

/// <summary>
/// The shop's commodity list: the saved copy in persistentDataPath, or else the one in Resources.
/// </summary>
public class JsonTest : SignInstance<JsonTest>
{
    public CommodityList GetCommdity { get; private set; }

    string FilePath
    {
        get { return Path.Combine(Application.persistentDataPath, "Commodity.json"); }
    }

    public override void Awake()
    {
        base.Awake();
        string text = File.Exists(FilePath) ? File.ReadAllText(FilePath) : Resources.Load<TextAsset>("Json/Commodity").text;
        GetCommdity = JsonConvert.DeserializeObject<CommodityList>(text);
    }

    public void SaveFile()
    {
        Directory.CreateDirectory(Application.persistentDataPath);
        File.WriteAllText(FilePath, JsonConvert.SerializeObject(GetCommdity));
    }
}

/// <summary>
/// A car skin. Gold is its price, or the number of videos it needs when isRV.
/// </summary>
public class Commodity
{
    public int ID;
    public int Gold;
    public int RvNumber;
    public bool isGet;
    public bool isRV;
}

public class CommodityList
{
    public List<Commodity> commodity;
}
