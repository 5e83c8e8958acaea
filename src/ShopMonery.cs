using System.Collections.Generic;
using UnityEngine;

public class ShopMoneryData
{
    /// <summary>
    /// 商店对象索引
    /// </summary>
    public int id;
    /// <summary>
    /// 商店类型
    /// </summary>
    public string type;
    /// <summary>
    /// 商店物品名称
    /// </summary>
    public string name;
    /// <summary>
    /// 商店价格【GDP】
    /// </summary>
    public string price;
    /// <summary>
    /// 商店获取路径
    /// </summary>
    public string getway;
}

/// <summary>
/// Table rows by id; ReadForm replaces the whole dictionary.
/// </summary>
public static class ShopMonery
{
    public static Dictionary<int, ShopMoneryData> mTempShopMonery = new Dictionary<int, ShopMoneryData>();

    public static void ReadForm(string formName)
    {
        mTempShopMonery = ReadTable.ReadFormData<ShopMoneryData>(formName);
    }
}
