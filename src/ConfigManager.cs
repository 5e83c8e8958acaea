/*
 * Holds game-wide tuning numbers, tags, Resources paths and save-data keys as constants shared by
 * the other classes.
 */
using UnityEngine;

public class ConfigManager
{
    public const float PlayerSpeed = 265;//玩家默认的速度
    public const float PlayerRotionSpeed = 17;//玩家默认的转身的速度

    public const float SpriteLoginTime = 2;//隔多长事件精灵从点击瓶身消失的时间
    public const float AISpeed = 10;//AI默认速度
    public const int StruckAward = 100;//玩家撞死敌人的基础奖励
    public const int initHp = 200;//初始化的血量

    public const int GoldValue = 10;//金币基础价值【死亡爆金币】【动态金币生成，一次生成】 * playerSkin（金币Salary）（金币倍数）+Grade(level)等级金币提升比率

    public const int RVGoldAward = 1000;//广告视为奖励的默认的倍率

    /// <summary>
    /// InputController.Init writes these names onto the control buttons and isLeftRight compares
    /// against them; any other name counts as a right turn.
    /// </summary>
    public const string LeftContoller = "LeftC";//游戏的左转向
    public const string RightContoller = "RightC";//游戏的右转向
    public const string PlayerTag = "Player";
    public const string AITag = "AI";
    public const string GoldTag = "Gold";
    public const string MapTag = "Map";

    /// <summary>
    /// Both paths point at the same folder, and callers append a skin id: "Prefab/CarPrefab/" plus
    /// 5 gives "Prefab/CarPrefab/5".
    /// </summary>
    public const string PlayerResources = "Prefab/CarPrefab/";
    public const string AIResources = "Prefab/CarPrefab/";
    public const string Gold = "Prefab/Obj/Gold";

    public const float AITimeinter = 1.5f;
    public const int AIMaxNumber = 15;
    public const float GoldTimeinter = 3;
    public const int SceneMaxGold = 10;

    #region  数据管理ConstKey
    public const string Playefab_Gold = "PlayerGold";
    public const string Playefab_Exp = "PlayerExp";
    public const string Playefab_Grade = "PlayerGrade";
    public const string Playefab_Score = "PlayerScore";
    public const string Playefab_NOADS = "PlayerNoAds";
    public const string Playefab_Music = "PlayerMusic";
    public const string Playefab_SkinID = "PlayerSkinID";
    public const string Playefab_Task = "PlayerTask";
    public const string Playefab_HeightExp = "PlayerHeightExp";

    public const string Playefab_EnemySkinID = "PlayerEnemySkinID";

    public const string Playefab_FirstGame = "PlayerFirstGame";
    #endregion

    /// <summary>
    /// Static rather than const, so it can be changed at run time.
    /// </summary>
    public static int ExpHeight = 5000;//高分的据点
}
