using System.Collections.Generic;
using Newtonsoft.Json;
using UnityEngine;

public static class ReadTable
{
    /// <summary>
    /// Rows of the JSON object in Resources Form/name, keyed by row number.
    /// </summary>
    public static Dictionary<int, T> ReadFormData<T>(string name)
    {
        return JsonConvert.DeserializeObject<Dictionary<int, T>>(Resources.Load<TextAsset>("Form/" + name).text);
    }
}
