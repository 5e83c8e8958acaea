/*
 * Static lookup tables filled from named data forms through ReadTable.ReadFormData, keyed by an
 * integer row index. LanguageC re-keys the language rows by their string key and returns the text
 * for the device language.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 策划配置的等级数据
/// </summary>
public static class GradeValue
{
    /// <summary>
    /// Replaced wholesale on each ReadFrom, not merged.
    /// </summary>
    public static Dictionary<int, GradeData> gradeDatas = new Dictionary<int, GradeData>();//等级对象字典
    public static void ReadFrom(string formname)
    {
        //API数据形式
        gradeDatas = ReadTable.ReadFormData<GradeData>(formname);
    }
}

public class LanguageData
{
    public int index;
    public string key;
    public string english;
    public string french;
    public string german;
    public string italian;
    public string japanese;
    public string korean;
    public string russian;
    public string portuguese;
    public string spanish;
    public string arabic;
    public string indonesian;
    public string thai;
    public string turkish;
    public string czech;
}

public static class LanguageC
{


    /// <summary>
    /// Only a staging table; ReadForm empties it after copying rows into mLanguages.
    /// </summary>
    public static Dictionary<int, LanguageData> mTempLanguages = new Dictionary<int, LanguageData>();//临时表
    public static Dictionary<string, LanguageData> mLanguages = new Dictionary<string, LanguageData>();


    private static LanguageData mData;

    public static void ReadForm(string formName)
    {
        mTempLanguages = ReadTable.ReadFormData<LanguageData>(formName);

        foreach (LanguageData item in mTempLanguages.Values)
        {
            // Rows with no key are dropped, and for a repeated key the first row wins while later
            // ones are only logged. mLanguages is never cleared, so keys loaded by an earlier call
            // also count as repeats.
            if (string.IsNullOrEmpty(item.key)) continue;
            if (mLanguages.ContainsKey(item.key))
            {
                UnityEngine.Debug.Log("重复Key:" + item.key);
                continue;
            }
            mLanguages.Add(item.key, item);
        }
        mTempLanguages.Clear();
    }

    public static string GetLanguageText(string text)
    {
        // A key with no row is returned unchanged, so untranslated text shows as the key itself.
        if (!mLanguages.ContainsKey(text)) return text;
        mData = mLanguages[text];
        string exportStr = string.Empty;

        // Only eight system languages pick their own column; every other language, and any empty
        // cell, falls back to English. For example, a Japanese device with an empty japanese cell
        // gets the english text.
        switch (Application.systemLanguage)
        {
            case SystemLanguage.English:
                exportStr = mData.english;//英语
                break;
            case SystemLanguage.German:
                exportStr = mData.german;//德语
                break;
            case SystemLanguage.French:
                exportStr = mData.french;//法语
                break;
            case SystemLanguage.Portuguese:
                exportStr = mData.portuguese;//葡语
                break;
            case SystemLanguage.Spanish:
                exportStr = mData.spanish;//西班牙语
                break;
            case SystemLanguage.Russian:
                exportStr = mData.russian;//俄语
                break;
            case SystemLanguage.Turkish:
                exportStr = mData.turkish;//土耳其语
                break;
            case SystemLanguage.Japanese:
                exportStr = mData.japanese;//日语
                break;
            default:
                exportStr = mData.english;//默认英语
                break;
        }
        if (string.IsNullOrEmpty(exportStr))
        {
            exportStr = mData.english;
        }

        return exportStr;
    }
}
