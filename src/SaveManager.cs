using UnityEngine;

/// <summary>
/// Saved progress and settings in PlayerPrefs.
/// </summary>
public class SaveManager : SignInstance<SaveManager>
{
    /// <summary>
    /// Setting it adds the value to the stored gold; a negative value pays.
    /// </summary>
    public int GetPlayerGold
    {
        get { return PlayerPrefs.GetInt(ConfigManager.Playefab_Gold, 0); }
        set { PlayerPrefs.SetInt(ConfigManager.Playefab_Gold, GetPlayerGold + value); }
    }

    public int GetExp
    {
        get { return PlayerPrefs.GetInt(ConfigManager.Playefab_Exp, 0); }
        set { PlayerPrefs.SetInt(ConfigManager.Playefab_Exp, value); }
    }

    public int GetGrade
    {
        get { return PlayerPrefs.GetInt(ConfigManager.Playefab_Grade, 1); }
        set { PlayerPrefs.SetInt(ConfigManager.Playefab_Grade, value); }
    }

    /// <summary>
    /// Best score.
    /// </summary>
    public int GetScore
    {
        get { return PlayerPrefs.GetInt(ConfigManager.Playefab_Score, 0); }
        set { PlayerPrefs.SetInt(ConfigManager.Playefab_Score, value); }
    }

    /// <summary>
    /// Experience the current grade needs.
    /// </summary>
    public int GetHeigExp
    {
        get { return PlayerPrefs.GetInt(ConfigManager.Playefab_HeightExp, ConfigManager.ExpHeight); }
        set { PlayerPrefs.SetInt(ConfigManager.Playefab_HeightExp, value); }
    }

    public int GetSkinID
    {
        get { return PlayerPrefs.GetInt(ConfigManager.Playefab_SkinID, 1); }
        set { PlayerPrefs.SetInt(ConfigManager.Playefab_SkinID, value); }
    }

    public int GetEnemySkinID
    {
        get { return PlayerPrefs.GetInt(ConfigManager.Playefab_EnemySkinID, 2); }
        set { PlayerPrefs.SetInt(ConfigManager.Playefab_EnemySkinID, value); }
    }

    /// <summary>
    /// "2" sound on, "1" off.
    /// </summary>
    public string GetMusic
    {
        get { return PlayerPrefs.GetString(ConfigManager.Playefab_Music, "2"); }
        set { PlayerPrefs.SetString(ConfigManager.Playefab_Music, value); }
    }

    /// <summary>
    /// "true" until the first start is recorded.
    /// </summary>
    public string GetStartGame
    {
        get { return PlayerPrefs.GetString(ConfigManager.Playefab_FirstGame, "true"); }
        set { PlayerPrefs.SetString(ConfigManager.Playefab_FirstGame, value); }
    }
}
