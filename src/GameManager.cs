/*
 * Singleton that coordinates a play session. Init, run from the login sequence, sends a one-time
 * registration event on first launch and builds the player's car, which also loads the matching
 * map. ChangeState stores the new state and does its work: Play swaps to the combat panel,
 * prepares the scene's AI and starts player input; GameOver shows the result panel, resets the
 * scene and passes the score to the account screen; Account opens the resurgence panel. Only after
 * that are Actions subscribers, such as InputController, told of the new state.
 */
using SELNOVIA;
using System.Collections.Generic;
using UnityEngine;

public class GameManager : SignInstance<GameManager>
{
    public delegate void GameCallbake(GameState state);//回掉

    private GameState m_GameManagerState;//游戏当前的状态

    private int CallBakeNumber;

    public event GameCallbake ActionCall;

    #region 事件属性封装
    /// <summary>
    /// Every read adds to CallBakeNumber, including the read inside EventChange and the read half
    /// of a += subscription.
    /// </summary>
    public GameCallbake Actions
    {
        get
        {
            CallBakeNumber++;
            return ActionCall;
        }
        set
        {
            ActionCall = value;
        }
    }
    #endregion

    private AudioManager m_Audio;
    private SceneManagers m_Scene;
    private UIPanelManager m_UI;
    private InputController m_Input;

    public Transform m_PlayerBody;
    public Transform m_MapSelect;
    public GameState m_GetGameState
    {
        get
        {
            return m_GameManagerState;
        }
    }

    public override void Awake()
    {
        m_Audio = AudioManager.Instance;
        m_Scene = SceneManagers._Inst;
        m_UI = UIPanelManager.Instance;
        m_Input = InputController.Instance;
        base.Awake();
    }

    public void Init()
    {
        if (SaveManager._Inst.GetStartGame == "true")
        {
            AppsFlyer.trackRichEvent("af_Reg", new Dictionary<string, string>());
            SaveManager._Inst.GetStartGame = "false";
        }

        ChangePlayerSkin();
    }

    #region 状态的选择
    public void ChangeState(GameState state)
    {
        m_GameManagerState = state;
        switch (m_GameManagerState) //状态级别处理，方法肯定是在之前状态的级别调用的】
        {
            case GameState.Play: //游戏场景需要资源的加载
                CreatePlayUI();
                CrateAI();
                GamePlay();
                break;
            case GameState.GameOver: //状态的转变游戏结束
                CreateGameOverUI();
                GameOver();
                GameAccount();
                break;
            case GameState.Account:
                CreateGameAccountUI();
                break;
            default:
                break;
        }
        //触发状态的改变
        EventChange(state);
    }

    /// <summary>
    ///  触发状态改变
    /// </summary>
    /// <param name="state"></param>
    private void EventChange(GameState state)
    {
        Actions?.Invoke(state);
    }
    #endregion

    /// <summary>
    /// 创建玩家人物
    /// </summary>
    public void CrateGamePlayer()
    {
    }

    /// <summary>
    /// 初始化AI
    /// </summary>
    public void CrateAI()
    {
        // The scene is told the new state before m_AIGame is given the enemy prefab loaded below.
        m_Scene.ChangeState(m_GameManagerState);
        // The path is the AI folder plus the saved enemy skin id, so "Prefab/CarPrefab/" and 7
        // give "Prefab/CarPrefab/7".
        m_Scene.m_AIGame = Resources.Load<GameObject>(ConfigManager.AIResources+ SaveManager._Inst.GetEnemySkinID);
    }

    /// <summary>
    /// 根据皮肤的id确认地图
    /// </summary>
    void ChangeGameMap()
    {
        GameObject map = null;
        // Any exception from the load is swallowed and map stays null, so it reaches the same
        // fallback as a missing prefab.
        try
        {
            map = Resources.Load<GameObject>("Prefab/Map/" + SaveManager._Inst.GetSkinID);
        }
        catch (System.Exception)
        {
        }
        if (map == null)
        {
            map = Resources.Load<GameObject>("Prefab/Map/13");//大雪天
        }
        MapManager._Inst.ChangeMap(map);
    }
    /// <summary>
    /// 当前车皮肤的改变
    /// </summary>
    public void ChangePlayerSkin()
    {
        // Only the first child is removed, and Destroy takes effect at the end of the frame, so
        // the old car is still a child for the rest of this frame.
        if (m_PlayerBody.transform.childCount > 0)
        {
            Destroy(m_PlayerBody.GetChild(0).gameObject);//摧毁物体
        }
        var playerObj = Instantiate(Resources.Load<GameObject>(ConfigManager.PlayerResources + SaveManager._Inst.GetSkinID));
        Test._Inst.player = playerObj.transform;//读取摄像机的数值
        // SetParent keeps the world transform, which alters the local scale under a scaled parent;
        // the next line restores the prefab's own local scale.
        playerObj.transform.SetParent(m_PlayerBody.transform);

        playerObj.transform.localScale = Resources.Load<GameObject>(ConfigManager.PlayerResources + SaveManager._Inst.GetSkinID).transform.localScale;
        MapManager._Inst.player = playerObj.transform;//读取地图中的数值

        if (SceneManagers._Inst != null)
        {
            SceneManagers._Inst.m_PlayerGame = playerObj;
        }
        //数据的加载
        Player player = playerObj.AddComponent<Player>();

        // Only the move clip falls back, to clip 3; the die clip is always loaded from the skin id
        // path.
        if (Resources.Load<AudioClip>("AudioClip/CarMoveSound/" + SaveManager._Inst.GetSkinID) == null)
        {//车的声音
            player.PlayerAuido(Resources.Load<AudioClip>("AudioClip/CarMoveSound/" + 3), Resources.Load<AudioClip>("AudioClip/CarDieSound/" + SaveManager._Inst.GetSkinID));
        }
        else
        {
            player.PlayerAuido(Resources.Load<AudioClip>("AudioClip/CarMoveSound/" + SaveManager._Inst.GetSkinID), Resources.Load<AudioClip>("AudioClip/CarDieSound/" + SaveManager._Inst.GetSkinID));
        }
        // Sets up the car with id 0, speed 0, initHp hit points, the saved grade and rotation
        // speed 17 (the same as ConfigManager.PlayerRotionSpeed); Init and PlayerMoveInit run
        // after it.
        player.PlayerMent(0, SaveManager._Inst.GetSkinID, 0, ConfigManager.initHp, SaveManager._Inst.GetGrade, PlayerType.Player, 17);

        player.Init();
        player.PlayerMoveInit();
        //加载地图
        ChangeGameMap();
    }

    void inIt(GameObject obj)
    {
        Debug.Log("执行回掉");
        obj.transform.localScale = Resources.Load<GameObject>(ConfigManager.PlayerResources + SaveManager._Inst.GetSkinID).transform.localScale;
    }

    #region UI创建包括马丁弹出动画
    void CreatePlayUI()
    {
        UIPanelManager.Instance.PopPanel();
        UIPanelManager.Instance.PushPanel("Combat");
    }
    void CreateGameOverUI()
    {
        //清除缓存所有的物体，并且记录当前的游戏分数
        Debug.Log("结算");
        UIPanelManager.Instance.PopPanel();
        UIPanelManager.Instance.PushPanel("Account");
    }
    void CreateGameAccountUI()
    {
        UIPanelManager.Instance.PopPanel();
        UIPanelManager.Instance.PushPanel("Resurgence");
    }
    #endregion

    #region 业务逻辑

    /// <summary>
    /// 游戏玩法初始化
    /// </summary>
    public void GamePlay()
    {
        // Relies on ChangePlayerSkin having stored the car in SceneManagers.m_PlayerGame.
        SceneManagers._Inst.m_PlayerGame.GetComponent<Player>().InputInit();
        SceneManagers._Inst.m_PlayerGame.GetComponent<Player>().PlayerMoveInit();
        CombatUI.Instance.Init();
    }

    /// <summary>
    ///  决定游戏的结算逻辑
    /// </summary>
    public void GameOver()
    {
        // Order: the player's death handling runs first, then the scene is reset and
        // re-initialised, and finally the car is hidden.
        SceneManagers._Inst.m_PlayerGame.GetComponent<Player>().PlayerDieInit();
        SceneManagers._Inst.Resets();
        SceneManagers._Inst.Init();
        SceneManagers._Inst.m_PlayerGame.gameObject.SetActive(false);
    }

    /// <summary>
    /// 游戏的结算
    /// </summary>
    public void GameAccount()
    {
        print("过渡到结算界面");
        // The score is read before it is zeroed, then stored as the task data's current score and
        // shown on the account screen.
        int grade = SceneManagers._Inst.Grade;
        MonoSingletions<DataManager>.Instance.taskeData.NowSrouce = grade;
        SceneManagers._Inst.Grade = 0;
        AccountUI.Instance.AccountShow(grade);
    }
    /// <summary>
    /// 成就
    /// </summary>
    public void Achievement()
    {
    }
    /// <summary>
    /// 任务的解锁
    /// </summary>
    public void TaskHeart()
    {
    }

    /// <summary>
    /// 除广告
    /// </summary>
    public void NoADS()
    {
    }

    /// <summary>
    /// 玩家的飞机【】可以是继承类----广告纬度】
    /// </summary>
    /// <param name="player"></param>
    public void PlayerResurgence(Player player)
    {
        UIPanelManager.Instance.PopPanel();
        UIPanelManager.Instance.PushPanel("Resurgence");
        // The resurgence panel receives the player through a static field.
        ResurgenceUI.playerBase = player;
    }
    #endregion
}
