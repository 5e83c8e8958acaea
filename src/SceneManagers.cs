/*
 * Runs a match scene as a singleton: ChangeState, subscribed to GameManager, switches isPlay, and
 * while it is true Update accumulates play time and spawns AI cars and gold coins from the pool on
 * separate timers, each capped by a count. Cars are parented under CombatPanel child 0 and coins
 * under child 1, which Resets returns to the pool. The AI difficulty index is picked from elapsed
 * play time and Grade and looked up in AIData.aiconfig. KillAI lowers the live car count, adds
 * score and updates the combat UI.
 */
using UnityEngine;
using System;
using SELNOVIA;
using Module;

public class SceneManagers : SignInstance<SceneManagers>
{

    public PoolManager m_PoolManger;

    Transform m_Players;
    public Transform m_Player
    {
        get
        {
            return m_Players;
        }
    }

    public PlayerBase m_PlayerBase;

    /// <summary>
    /// 玩家对象
    /// </summary>
    public GameObject m_PlayerGame;

    /// <summary>
    /// AI对象
    /// </summary>
    public GameObject m_AIGame;

    /// <summary>
    ///  金币对象
    /// </summary>
    GameObject m_Gold;

    /// <summary>
    /// 创建AI的坐标
    /// </summary>
    Vector3[] m_CreatePositon;

    /// <summary>
    /// 创建AI时间间隔
    /// </summary>
    float m_Timeinter;

    /// <summary>
    /// 当前MAP有多少AI
    /// </summary>
    public int SceneNumber;

    /// <summary>
    /// 场景最大AI数
    /// </summary>
    public int SceneMaxAINumber;

    /// <summary>
    /// 小车计时器
    /// </summary>
    float m_Time;

    /// <summary>
    /// 金币 计时
    /// </summary>
    float m_GoldTime;

    /// <summary>
    /// 当前分数
    /// </summary>
    public int Grade;

    /// <summary>
    /// 统计玩家击杀积分
    /// </summary>
    int KillSum;

    /// <summary>
    /// 游戏最大金币
    /// </summary>
    int GoldMaxNumber;

    /// <summary>
    /// 场景金币
    /// </summary>
    public int SceneGold;

    /// <summary>
    /// 战斗信息主界面
    /// </summary>
    [Header("战斗界面")]
    public SpriteRenderer CombatPanel;

    /// <summary>
    /// 金币刷新时间
    /// </summary>
    float GoldCreateTime;

    /// <summary>
    /// Set true only by GameState.Play and false by GameOver or Account; it gates all spawning in
    /// Update.
    /// </summary>
    public bool isPlay;

   /// <summary>
   /// Seconds of play accumulated in Update and cleared only by Resets; crossing 20 and 40 seconds
   /// moves spawned AI to harder tiers.
   /// </summary>
   float DegreeTimes;

    public override void Awake()
    {
        base.Awake();
    }

    public void Start()
    {
        // This prefab is kept only so Gold_Init can copy its localScale onto each pooled coin.
        m_Gold = Resources.Load<GameObject>("Prefab/Obj/Gold");
        m_PoolManger = PoolManager.InstanceGet;
        m_Timeinter = 1.5f;
        SceneMaxAINumber = 15;
        GoldMaxNumber = 10;
        GoldCreateTime = 3;
        // GameManager._Inst must already be set by its Awake here, and isPlay stays false until a
        // Play state arrives.
        GameManager._Inst.Actions+= ChangeState;
        Grade = 0;
        Init();
    }

    /// <summary>
    /// 初始化场景数据
    /// </summary>
    public void Init()
    {
        // Grade, SceneNumber and DegreeTimes are left alone; Start and Resets handle those.
        m_Time = 0;
        m_GoldTime = 0;
        KillSum = 0;
        SceneGold = 0;

    }

    /// <summary>
    /// 重置场景数据
    /// </summary>
    public void Resets()
    {
        // Child 0 holds spawned cars and child 1 holds coins, the same parents used in CreateAI
        // and CreateGold; these locals shadow the fields of the same names.
        Transform m_Player = CombatPanel.transform.GetChild(0);
        Transform m_Gold = CombatPanel.transform.GetChild(1);
        for (int i = 0; i < m_Player.childCount; i++)
        {
            PoolManager.InstanceGet.putPool(m_Player.GetChild(i).gameObject);
        }
        for (int i = 0; i < m_Gold.childCount; i++)
        {
            PoolManager.InstanceGet.putPool(m_Gold.GetChild(i).gameObject);
        }
        
        // SceneGold is not cleared here, so Init has to run as well to restart coin spawning.
        SceneNumber = 0;
        DegreeTimes = 0;
    }

    public void ChangeState(GameState state)
    {
        switch (state)
        {
            case GameState.Play:
                isPlay=true;
                break;
            case GameState.GameOver:
                isPlay = false;
                break;
            case GameState.Account:
                isPlay = false;
                break;
            default:
                break;
        }
    }
    public void Update()
    {
        if(isPlay)
        {
            DegreeTimes += Time.deltaTime;
            CreateAI();
            CreateGold();
        }
      
    }

    /// <summary>
    /// AI被击杀调用
    /// </summary>
    public void KillAI()
    {
        // Keeps SceneNumber matched to live cars so isCreate allows a replacement; 100 points per
        // kill, so 16 kills give 1600 and early spawns move to indices 6 to 9.
        SceneNumber--;
        Grade += 100;
        MonoSingletions<DataManager>.Instance.taskeData.KillSum++;
        CombatUI.Instance.KillShow(Grade);
    }

    /// <summary>
    /// 创建玩家
    /// </summary>
    public PlayerBase CreatePlayer()
    {
        // Returns null when m_PlayerGame is unset; otherwise the pooled object, created with no
        // parent, reuses its Player component or gets one added.
        PlayerBase player=null;
        if (m_PlayerGame!=null)
        {
            GameObject _Prefab = PoolManager.InstanceGet.getPrefabFromCachePool(m_PlayerGame, null);
            if (_Prefab.GetComponent<Player>()!=null)
            {
                player= _Prefab.GetComponent<Player>();
            }
            else
            {
                player = _Prefab.AddComponent<Player>();
            }            
        }
        return player;
    }

    /// <summary>
    /// 创建AI
    /// </summary>
    public void CreateAI()
    {
        if (isCreate())
        {
            // While at the cap the timer does not advance, so after a car is killed the next spawn
            // still waits the full 1.5 second interval.
            m_Time += Time.deltaTime;
            if (m_Time >= m_Timeinter)
            {
                m_Time = 0;
                //创造AI
                GameObject car = PoolManager.InstanceGet.getPrefabFromCachePool(Resources.Load<GameObject>("Prefab/CarPrefab/" + SaveManager._Inst.GetEnemySkinID), CombatPanel.transform.GetChild(0), PoolType.GameObject, AIInit);
                AIPlayer ai = car.GetComponent<AIPlayer>();
                if (ai == null) { ai = car.AddComponent<AIPlayer>(); }
                ai.m_SetPlayer = m_PlayerGame.transform;

                // Integer Random.Range excludes its maximum: from 40 seconds the index is 9, from
                // 20 seconds 6 or 7, and before that 1 to 4 while Grade is at most 1500, else 6 to
                // 9.
                if (DegreeTimes>=20)
                {
                    if (DegreeTimes >= 40)
                    {
                        AIChangeConfig(ai, UnityEngine.Random.Range(9, 10));
                        Debug.Log("进入终极恐惧");
                    }
                    else
                    {
                        AIChangeConfig(ai, UnityEngine.Random.Range(6, 8));
                        Debug.Log("进入普通恐惧");
                    }
                    
                }
                else
                {
                    if(Grade<=1500)
                    {
                        AIChangeConfig(ai, UnityEngine.Random.Range(1, 5));
                    }
                    else
                    {
                        AIChangeConfig(ai, UnityEngine.Random.Range(6, 10));
                    }
                   
                }

                // The sphere offset has length up to 17, so after dropping z the car lands within
                // 17 units of the player in the XY plane at z 0.
                Vector3 pos = UnityEngine.Random.insideUnitSphere * 17;
                car.transform.position = new Vector3( ( m_PlayerGame.transform.position + pos).x, (m_PlayerGame.transform.position + pos).y, 0);
                SceneNumber++;
            }
        }
    }

    private void AIInit(GameObject obj)
    {
        obj.transform.localScale = m_AIGame.transform.localScale;
    }

    /// <summary>
    /// 场景创建AI随机难度
    /// </summary>
    /// <param name="ai_"></param>
    /// <param name="Grade"></param>
    public void AIChangeConfig(AIPlayer ai_ ,int Grade)
    {
        // Grade here is the config index, shadowing the field, and must be a valid index into
        // AIData.aiconfig; 100 is passed as a fixed value.
        ai_.PlayerMent(AIData.aiconfig[Grade].id,
        SaveManager._Inst.GetEnemySkinID,
        AIData.aiconfig[Grade].speed,
        100,
        AIData.aiconfig[Grade].id, PlayerType.AI,
        AIData.aiconfig[Grade].rotatespeed);
    }

    /// <summary>
    /// 创建金币
    /// </summary>
    public void CreateGold()
    {
        if (isGoldCreate())
        {
            m_GoldTime += Time.deltaTime;
            // With GoldCreateTime 3 and GoldMaxNumber 10, a coin appears every 3 seconds until 10
            // have been counted.
            if (m_GoldTime >= GoldCreateTime)
            {
                m_CreatePositon = CountCreateAIPosition();
                SceneGold++;
                m_GoldTime = 0;
                GameObject gold = PoolManager.InstanceGet.getPrefabFromCachePool(Resources.Load<GameObject>("Prefab/Obj/Gold"),
                CombatPanel.transform.GetChild(1), PoolType.GameObject, Gold_Init);
                // Each coin is placed at a random visible screen point, see CountGoldPosition.
                gold.transform.position = CountGoldPosition();
            }
        }
    }

    private void Gold_Init(GameObject obj)
    {
        obj.transform.localScale = m_Gold.transform.localScale;
    }

    /// <summary>
    /// 计算Ai出生的X，Y坐标
    /// </summary>
    public Vector3[] CountCreateAIPosition()
    {
        //计算位置
        Vector3[] vectors =new Vector3[4];

        //左下
        vectors[0] = Camera.main.ScreenToWorldPoint(new Vector2(0, 0));
        //右下
        vectors[1] = Camera.main.ScreenToWorldPoint(new Vector2(Screen.width * 2,0));
        //右上
        vectors[2] = Camera.main.ScreenToWorldPoint(new Vector2(Screen.width*2, Screen.height * 2));
        //左上
        vectors[3] = Camera.main.ScreenToWorldPoint(new Vector2(0, Screen.height*2));

        // Corners come from the screen origin and twice the screen width and height through the
        // main camera; z is zeroed to keep them on the 2D plane.
        for (int i = 0; i < vectors.Length; i++)
        {
            vectors[i].z = 0;
        }
        return vectors;
    }

    /// <summary>
    /// 计算金币出生的Y，X坐标
    /// </summary>
    public Vector3 CountGoldPosition()
    {
        // Integer Random.Range picks a pixel from 0 to width minus 1 and 0 to height minus 1; the
        // world point then has its z forced to 0.
        Vector3 vector3 = new Vector3(UnityEngine.Random.Range(0, Screen.width),UnityEngine.Random.Range(0, Screen.height), 0);
       Vector3 pos3= new Vector3(Camera.main.ScreenToWorldPoint(vector3).x, Camera.main.ScreenToWorldPoint(vector3).y, 0);
        return pos3;
    }

    public void CountCreateNumber()
    {
    }
    /// <summary>
    /// 计算是否超出AI创建数量
    /// </summary>
    public bool isCreate()
    {
        // With SceneMaxAINumber 15, spawning stops once 15 cars are counted.
        if (SceneNumber < SceneMaxAINumber)
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// 计算是否超出金币创建数量
    /// </summary>
    public bool isGoldCreate()
    {
        // Checked before SceneGold is incremented, so at most GoldMaxNumber coins lie on the field.
        if (SceneGold < GoldMaxNumber)
        {
            return true;
        }
        return false;
    }

}
