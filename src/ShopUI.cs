/*
 * Runs the shop panel: it wires seven buttons to one click handler, shows level, experience and
 * gold from SaveManager, and lets the player buy the selected skin with gold or rewarded videos
 * and assign it to the player or enemy car. Start, or the first DoTweenEnter, calls
 * m_shopManager.Starts once (guarded by isInit) and then m_shopManager.Init. A rewarded video is
 * started by PlayRV, which sets isRVfinish, and Update polls AdsManager until the reward arrives.
 * Purchases change the JsonTest commodity list at index ID - 1, save it, and refresh the item
 * through m_shopManager.isSelectState. Opening the panel stops the player car; OnExit restores its
 * speed to 265.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
public class ShopUI : BasePanel
{
    public CanvasGroup canvasGroup;
    /// <summary>
    /// Set in Awake, so it refers to the most recently awakened ShopUI.
    /// </summary>
    public static ShopUI Instance;


    #region 面板物体

    [Header("返回")]
    public Button m_Return;
    [Header("使用")]
    public Button m_use;
    [Header("看RV获得金币")]
    public Button m_RVGold;
    [Header("购买")]
    public Button m_Purchase;
    [Header("看RV购买")]
    public Button m_RVPurchase;
    [Header("敌人使用")]
    public Button m_EnemyUse;
    [Header("主角使用")]
    public Button m_PlayerUse;




    [Header("提示窗")]
    public GameObject m_Hint;
    [Header("遮罩")]
    public GameObject m_Shader;
    [Header("等级")]
    public Text m_Grade;
    [Header("经验值Obj")]
    public GameObject m_TopExp;
    [Header("经验值")]
    public Slider m_Slider;
    [Header("金币")]
    public Text Gold;
    [Header("选择的物体")]
    public Text SelectName;
    [Header("选择照片")]
    public Image SelectImag;
    [Header("主角使用照片")]
    public Image PlayerUseImage;
    [Header("敌人使用照片")]
    public Image EnemyUseImage;
    [Header("广告提示")]
    public GameObject m_NetHit;

    [Header("提示窗口多语言")]
    public Text m_HitLang;
    [Header("主角")]
    public Text L_Player;
    [Header("敌人")]
    public Text L_Enemy;
    [Header("使用")]
    public Text L_Use;
    [Header("主角使用")]
    public Text L_PlayerUse;
    [Header("敌人使用")]
    public Text L_EnemyUse;
    [Header("购买")]
    public Text L_Buy;

    public ShopScale m_shopManager;

    /// <summary>
    /// True only between a video actually being shown by PlayRV and Update picking up its reward,
    /// so each watched video grants one reward.
    /// </summary>
    bool isRVfinish = false;
    /// <summary>
    /// Makes m_shopManager.Starts run once, whether Start or DoTweenEnter runs first.
    /// </summary>
    bool isInit = true;
    #endregion
    /// <summary>
    /// Order matters: the panel is moved off-screen and the buttons are wired before the shop
    /// manager is initialised.
    /// </summary>
    public void Start()
    {
        StartInit();
        Init();
        Language();
        if (isInit)
        {                       
            m_shopManager.Starts();
            isInit = false;
        }
        m_shopManager.Init();
    }

    /// <summary>
    /// Sets the top and bottom offsets both to 2500, which shifts the panel up by 2500 units and
    /// keeps its height, so it starts off-screen until DoTweenEnter slides it to local Y 0. The
    /// hint window gets the same vertical offsets but takes its x values from this panel's
    /// RectTransform, not its own.
    /// </summary>
    public void StartInit()
    {
        GetComponent<RectTransform>().anchoredPosition3D = new Vector3(0, 0, 0);
        GetComponent<RectTransform>().offsetMax = new Vector2(GetComponent<RectTransform>().offsetMax.x, 2500);
        GetComponent<RectTransform>().offsetMin = new Vector2(GetComponent<RectTransform>().offsetMin.x, 2500);

        m_Hint.GetComponent<RectTransform>().offsetMax = new Vector2(GetComponent<RectTransform>().offsetMax.x, 2500);
        m_Hint.GetComponent<RectTransform>().offsetMin = new Vector2(GetComponent<RectTransform>().offsetMin.x, 2500);
    }

    /// <summary>
    /// Every button goes to ShopUICallBack, which tells them apart by their GameObject.
    /// </summary>
    public void Init()
    {
        UIManager._Inst.AddCallBack(m_Return, ShopUICallBack);
        UIManager._Inst.AddCallBack(m_use, ShopUICallBack);
        UIManager._Inst.AddCallBack(m_RVGold, ShopUICallBack);
        UIManager._Inst.AddCallBack(m_Purchase, ShopUICallBack);
        UIManager._Inst.AddCallBack(m_RVPurchase, ShopUICallBack);
        UIManager._Inst.AddCallBack(m_EnemyUse, ShopUICallBack);
        UIManager._Inst.AddCallBack(m_PlayerUse, ShopUICallBack);

        // The preview sprites come from the car prefab whose Resources path ends in the saved skin
        // ID, for example "Prefab/CarPrefab/3" for skin 3.
        PlayerUseImage.sprite = Resources.Load<GameObject>("Prefab/CarPrefab/" + SignInstance<SaveManager>._Inst.GetSkinID).GetComponent<SpriteRenderer>().sprite;
        EnemyUseImage.sprite = Resources.Load<GameObject>("Prefab/CarPrefab/" + SignInstance<SaveManager>._Inst.GetEnemySkinID).GetComponent<SpriteRenderer>().sprite;
    }

    /// <summary>
    /// Fills the fixed labels from LanguageC keys; this runs once, from Start.
    /// </summary>
    void Language()
    {
        L_Player.text = LanguageC.GetLanguageText("language_Player");
        L_Enemy.text = LanguageC.GetLanguageText("language_Enemy");
        L_Use.text = LanguageC.GetLanguageText("language_Use");
        L_PlayerUse.text = LanguageC.GetLanguageText("language_PlayerUse");
        L_EnemyUse.text = LanguageC.GetLanguageText("language_EnemyUse");
        L_Buy.text = LanguageC.GetLanguageText("language_Buy");
        m_HitLang.text = LanguageC.GetLanguageText("language_NetHit");
}


    /// <summary>
    /// Refreshes the header from saved data. The experience threshold serves as both the slider
    /// maximum and the second child label; the first child label shows current experience.
    /// </summary>
    public void ShowInit()
    {
        int height = SignInstance<SaveManager>._Inst.GetHeigExp;

        m_Grade.text = SignInstance<SaveManager>._Inst.GetGrade + "";
        m_TopExp.transform.GetChild(0).GetComponent<Text>().text = SignInstance<SaveManager>._Inst.GetExp + "";
        m_TopExp.transform.GetChild(1).GetComponent<Text>().text = height + "";
        m_Slider.maxValue = height;
        m_Slider.value = SignInstance<SaveManager>._Inst.GetExp;
        Gold.text = SignInstance<SaveManager>._Inst.GetPlayerGold + "";
    }
    /// <summary>
    /// Polls every frame because the reward result is read from AdsManager, not delivered by a
    /// callback.
    /// </summary>
    public void Update()
    {
        if (isRVfinish && AdsManager._inst.IsGetReward())
        {
            // Cleared before the reward is granted so a later frame cannot grant it again.
            isRVfinish = false;                       
            // Basic_Form 1 matches PlayRV(1) from the video-purchase button, and 2 matches
            // PlayRV(2) from the video-gold button.
            if (AdsManager._inst.Basic_Form == 1)
            {
                print("RV获得皮肤奖励");
                RVGetSkin();
                AppsFlyer.trackRichEvent("af_AdVideoShowSucc",new Dictionary<string,string> 
                {
                    {"af_AdVideoShowSucc_Type","3" } //3观看视频获得皮肤成功
                });
            }
            else if(AdsManager._inst.Basic_Form == 2)
            {
                print("RV获得商店金币奖励");
                PlayRVGold();
                AppsFlyer.trackRichEvent("af_AdVideoShowSucc", new Dictionary<string, string>
                {
                    {"af_AdVideoShowSucc_Type","2" } //2商城视频成功
                });
                AppsFlyer.trackRichEvent("Show_Shop_RV", new Dictionary<string, string>());
            }           
            Debug.Log("激励视频观看完毕");
        }
    }
    /// <summary>
    /// Counts one watched video toward the selected skin, whose Gold value serves here as the
    /// number of videos required.
    /// </summary>
    void RVGetSkin()
    {     
        GameObject a = m_shopManager.m_SelectComm;
        Commcondity b = a.GetComponent<Commcondity>();
        AppsFlyer.trackRichEvent("af_ShoppingData", new Dictionary<string, string>
        {
            {"af_ShoppingData_Type","4" },  //4完成购买皮肤数量
            {"af_ShoppingData_Data","1" },
            {"af_ShoppingData_Number",b.SetCommodit.ID+"" },
        });
        // While the count is at or below the requirement, the stored count for entry ID - 1 (IDs
        // are used as 1-based) goes up by one and the file is saved.
        if(b.SetCommodit.RvNumber <= b.SetCommodit.Gold)
        {
            SignInstance<JsonTest>._Inst.GetCommdity.commodity[b.SetCommodit.ID - 1].RvNumber += 1;
            SignInstance<JsonTest>._Inst.SaveFile();
            m_shopManager.isSelectState(b);
        }     
        
        // Once b's count reaches the requirement, the skin is marked owned both on b and in the
        // saved list. If the count already equals the requirement, both blocks run in the same
        // call.
        if(b.SetCommodit.RvNumber >= b.SetCommodit.Gold)
        {
            b.SetCommodit.isGet = true;
            SignInstance<JsonTest>._Inst.GetCommdity.commodity[b.SetCommodit.ID - 1].isGet = true;
            SignInstance<JsonTest>._Inst.SaveFile();
            b.isObjectMessage();
            m_shopManager.isSelectState(b);
        }       
    }




    #region 点击事件
    /// <summary>
    /// Every button ends up here; the clicked object is compared against each button's GameObject
    /// in turn, and at most one branch runs.
    /// </summary>
    public void ShopUICallBack(GameObject obj)
    {
        if (obj == m_Return.gameObject)
        {
            //返回按钮
            print("返回按钮");
            // The shop panel is popped before Main is pushed, so the panel stack returns to the
            // main screen.
            UIPanelManager.Instance.PopPanel();
            UIPanelManager.Instance.PushPanel("Main");
            AudioManager.Instance.PlaySound(12);
        }
        else if (obj == m_use.gameObject)
        {
            //使用按钮
            print("使用按钮");
            // Opens the assignment hint, and the mask blocks the rest of the shop until SelectCamp
            // closes it again.
            HiitDoTween(true);
            m_Shader.SetActive(true);
            Use();
            AudioManager.Instance.PlaySound(11);
            AppsFlyer.trackRichEvent("af_ButtonClick", new Dictionary<string, string>
            {
                { "af_ButtonClick_Name","6"}
            });
            GameObject a = m_shopManager.m_SelectComm;
            Commcondity b = a.GetComponent<Commcondity>();
            AppsFlyer.trackRichEvent("af_ShoppingData", new Dictionary<string, string>
            {
                {"af_ShoppingData_Type","5" },  //5完成使用皮肤数量
                {"af_ShoppingData_Data","1" },
                {"af_ShoppingData_Number",b.SetCommodit.ID+"" },
            });
            // The player car is held still while the hint is open. OnExit sets its speed back.
            SignInstance<SceneManagers>._Inst.m_PlayerGame.GetComponent<Player>().m_Speed = 0f;
            
        }
        else if (obj == m_RVGold.gameObject)
        {
            //RV金币按钮
            print("RV金币按钮");
            Debug.LogError("播放视频的标记");
            // Argument 2 matches the gold branch in Update.
            PlayRV(2);
            AudioManager.Instance.PlaySound(11);
            AppsFlyer.trackRichEvent("af_ButtonClick", new Dictionary<string, string>
            {
                { "af_ButtonClick_Name","7"}
            });
            AppsFlyer.trackRichEvent("af_AdVideoShow", new Dictionary<string, string>
            {
                {"af_AdVideoShow_Type","2" }  //2商店 金币 
            });
            AppsFlyer.trackRichEvent("Click_Shop_RV", new Dictionary<string, string>());
        }
        else if (obj == m_Purchase.gameObject)
        {
            //购买的按钮
            print("金币购买的按钮");
            PuchCommdity();
            AudioManager.Instance.PlaySound(11);
            AppsFlyer.trackRichEvent("af_ButtonClick", new Dictionary<string, string>
            {
                { "af_ButtonClick_Name","8"}
            });

        }
        else if (obj == m_RVPurchase.gameObject)
        {
            //视频购买的按钮
            print("视频购买的按钮");
            AudioManager.Instance.PlaySound(11);
            // Argument 1 matches the skin branch in Update.
            PlayRV(1);
            AppsFlyer.trackRichEvent("af_ButtonClick", new Dictionary<string, string>
            {
                { "af_ButtonClick_Name","9"}
            });
            AppsFlyer.trackRichEvent("af_AdVideoShow", new Dictionary<string, string>
            {
                {"af_AdVideoShow_Type","3" } //3皮肤 免费获得
            });
        }        
        else if (obj == m_PlayerUse.gameObject)
        {
            //主角使用
            print("主角使用");
            // Camp 0 assigns the selected skin to the player and camp 1 to the enemy. The tilt
            // sign differs so the two previews rock in opposite directions.
            SelectCamp(0);
            AudioManager.Instance.PlaySound(11);
            DTSelectPlayer(PlayerUseImage.transform, -30f);
            AppsFlyer.trackRichEvent("af_ButtonClick", new Dictionary<string, string>
            {
                { "af_ButtonClick_Name","10"}
            });

        }
        else if (obj == m_EnemyUse.gameObject)
        {
            //敌人使用
            print("敌人使用");
            SelectCamp(1);
            AudioManager.Instance.PlaySound(11);
            DTSelectPlayer(EnemyUseImage.transform, 30f);
            AppsFlyer.trackRichEvent("af_ButtonClick", new Dictionary<string, string>
            {
                { "af_ButtonClick_Name","11"}
            });

        }
    }
    #endregion
    #region 提示窗
    /// <summary>
    /// Open slides the hint to local Y 0.3 over 0.6 s and disables the use button so it cannot be
    /// opened twice. Close slides it to 1920 over 0.5 s, and only when that finishes hides it and
    /// enables the button again.
    /// </summary>
    void HiitDoTween(bool isOpen)
    {
        if (isOpen)
        {
            m_Hint.SetActive(true);
            m_use.interactable = false;
            m_Hint.GetComponent<RectTransform>().DOLocalMoveY(0.3f, 0.6f);
        }
        else
        {
            m_Hint.GetComponent<RectTransform>().DOLocalMoveY(1920, 0.5f).OnComplete(() =>
            {
                m_Hint.SetActive(false);
                m_use.interactable = true;
            });
        }
    }

    /// <summary>
    /// Plays three 0.2 s tweens at the same time, each of which reverses when it completes: a tilt
    /// of Rotion degrees about the forward axis and back, a scale to 1.3 times the current scale
    /// and then back to one, and a tint of the parent Image to (0, 0.58, 0.4) and back to white.
    /// </summary>
    public void DTSelectPlayer(Transform Player, float Rotion)
    {
        Player.transform.DORotate(Player.transform.forward * (Rotion), 0.2f, RotateMode.Fast).OnComplete(() =>
        {
            Player.transform.DORotate(Vector3.zero, 0.2f, RotateMode.Fast).OnComplete(() =>
            {
                // Resets the rotation exactly after the return tween, so repeated taps do not
                // leave a leftover angle.
                Player.transform.localRotation = Quaternion.identity;
            });
        });
        Player.transform.DOScale(Player.transform.localScale * 1.3f, 0.2f).OnComplete(() =>
        {
            Player.transform.DOScale(Vector3.one, 0.2f);
        });
        Player.transform.parent.transform.GetComponent<Image>().DOColor(new Color(0, 0.58f, 0.4f, 1), 0.2f).OnComplete(() =>
        {
            Player.transform.parent.transform.GetComponent<Image>().DOColor(new Color(1, 1, 1, 1), 0.2f);
        });

    }



    #endregion

    #region 广告相关
    /// <summary>
    /// isRVfinish is set only when a video is actually shown. If none is loaded, the network hint
    /// appears, no reward is pending, and Update does nothing.
    /// </summary>
    void PlayRV(int a)
    {
        if (AdsManager._inst.IsRewardVideoLoaded())
        {
            AdsManager._inst.ShowRewardVideo(a);
            isRVfinish = true;
            print("播放激励视频");            
        }
        else
        {
            m_NetHit.gameObject.SetActive(true);
            Debug.Log("没有拉到激励视频需要弹出提示框");
        }       
    }
    
    #endregion

    #region 按钮事件
    /// <summary>
    /// Fills the hint with the selected item's sprite and its localized name, using the key
    /// "language_Car_" followed by the ID, for example language_Car_5.
    /// </summary>
    public void Use()
    {
        SelectImag.sprite = m_shopManager.m_SelectComm.GetComponent<Image>().sprite;
        SelectName.text = LanguageC.GetLanguageText("language_Car_"+ m_shopManager.m_SelectComm.GetComponent<Commcondity>().SetCommodit.ID);
    }

    /// <summary>
    /// Player assignment calls GameManager.ChangePlayerSkin only when the ID differs from the saved
    /// one. Enemy assignment is always written. Either way the hint and mask are then closed.
    /// </summary>
    public void SelectCamp(int camp)
    {
        if (camp==0)
        {
            if (SignInstance<SaveManager>._Inst.GetSkinID != m_shopManager.m_SelectComm.GetComponent<Commcondity>().SetCommodit.ID)
            {
                SignInstance<SaveManager>._Inst.GetSkinID = m_shopManager.m_SelectComm.GetComponent<Commcondity>().SetCommodit.ID;
                SignInstance<GameManager>._Inst.ChangePlayerSkin();
            }
            PlayerUseImage.sprite = m_shopManager.m_SelectComm.GetComponent<Image>().sprite;
        }
        else
        {
            EnemyUseImage.sprite = m_shopManager.m_SelectComm.GetComponent<Image>().sprite;
            //敌人使用存储
            SignInstance<SaveManager>._Inst.GetEnemySkinID = m_shopManager.m_SelectComm.GetComponent<Commcondity>().SetCommodit.ID;
            Debug.Log("敌人当前使用的皮肤是" + SignInstance<SaveManager>._Inst.GetEnemySkinID);
        }                
        HiitDoTween(false);
        m_Shader.SetActive(false);
    }

    public void PlayRVGold()
    {
        // The value is handed to the SaveManager setter, and the label then reads the stored total
        // back, so it shows whatever total that setter produces.
        SignInstance<SaveManager>._Inst.GetPlayerGold = 1000;
        Gold.text = SignInstance<SaveManager>._Inst.GetPlayerGold + "";
        AppsFlyer.trackRichEvent("af_CurrencyOut", new Dictionary<string, string>
        {
            {"af_CurrencyOut_Type","2" },  //2 广告
            {"af_CurrencyOut_Number","1000" },  //1000 个
        });
        AppsFlyer.trackRichEvent("af_ShoppingData", new Dictionary<string, string>
        {
            {"af_ShoppingData_Type","3" },  //3观看视频数量
        });
    }

    /// <summary>
    /// Buys the selected skin only if saved gold is at least its Gold price. Otherwise nothing
    /// changes apart from a log.
    /// </summary>
    public void PuchCommdity()
    {
        GameObject a = m_shopManager.m_SelectComm;
        Commcondity b = a.GetComponent<Commcondity>();
        if (SignInstance<SaveManager>._Inst.GetPlayerGold >= b.SetCommodit.Gold)
        {
            Debug.Log("可以购买");
            // The price is passed to the setter as a negative number, for example -300 for a 300
            // price, and the label then reads the resulting total back.
            SignInstance<SaveManager>._Inst.GetPlayerGold = -b.SetCommodit.Gold;
            Gold.text = SignInstance<SaveManager>._Inst.GetPlayerGold + "";
            AppsFlyer.trackRichEvent("af_CurrencyCost", new Dictionary<string, string>
            {
                {"af_CurrencyCost_Type","1" },  //1 商城购买
                {"af_CurrencyCost_Number",b.SetCommodit.Gold+"" },  //花费金额
            });
            AppsFlyer.trackRichEvent("af_ShoppingData", new Dictionary<string, string>
            {
                {"af_ShoppingData_Type","2" },  //2完成购买皮肤数量
                {"af_ShoppingData_Data","2" },  //2金币购买形象
                {"af_ShoppingData_Number",b.SetCommodit.Gold+"" }, //花费金额
            });
            b.SetCommodit.isGet = true;
            // Uses the same ID - 1 indexing as RVGetSkin, so the owned flag persists in the saved
            // list after SaveFile.
            SignInstance<JsonTest>._Inst.GetCommdity.commodity[b.SetCommodit.ID - 1].isGet = true;
            SignInstance<JsonTest>._Inst.SaveFile();
            b.isObjectMessage();
            m_shopManager.isSelectState(b);
        }
        else
        {
            Debug.Log("钱不够");
        }
    }

    /// <summary>
    /// Slides the panel from its off-screen offset to local Y 0, stops the player car, and runs the
    /// one-time Starts before ShowInit and m_shopManager.Init refresh the contents.
    /// </summary>
    public void DoTweenEnter()
    {
        GetComponent<RectTransform>().DOLocalMoveY(0, 0.5f);
        SignInstance<SceneManagers>._Inst.m_PlayerGame.GetComponent<Player>().m_Speed = 0f;
        if (isInit)
        {
            m_shopManager.Starts();
            isInit = false;
        }
        ShowInit();
        m_shopManager.Init();
    }

    /// <summary>
    /// Moves in world space to Y 10. The panel stays active but is made invisible and click-through
    /// only once the move finishes.
    /// </summary>
    public void DoTweenExit()
    {
        transform.DOMoveY(10, 0.5f).OnComplete(() =>
        {
            Debug.Log("离开" + GetType());
            canvasGroup.blocksRaycasts = false;
            canvasGroup.alpha = 0;
        });
    }



    #endregion

    /// <summary>
    /// Replaces any inspector value of canvasGroup with this object's own CanvasGroup, which
    /// OnEnter and DoTweenExit depend on.
    /// </summary>
    private void Awake()
    {
        Instance = this;
        canvasGroup = transform.GetComponent<CanvasGroup>();
    }

    #region 生命周期函数


    /// <summary>
    /// Puts the panel back at its off-screen offset before showing it, so a later DoTweenEnter
    /// slides in from the same place each time. Alpha and raycasts are restored here because
    /// DoTweenExit turned them off.
    /// </summary>
    public override void OnEnter()
    {
        StartInit();
        Debug.Log("进入" + GetType());
        canvasGroup.blocksRaycasts = true;
        canvasGroup.alpha = 1;
        AppsFlyer.trackRichEvent("af_UIShow", new Dictionary<string, string>
        {
            {"af_UIShow_Name","Shopping" }
        });
    }



    /// <summary>
    /// The exit tween is started, but the player car's speed is set to 265 at once, without waiting
    /// for the tween to finish.
    /// </summary>
    public override void OnExit()
    {
        DoTweenExit();
        SignInstance<SceneManagers>._Inst.m_PlayerGame.GetComponent<Player>().m_Speed = 265f;
    }

    public override void OnPause()
    {
        Debug.Log("面板停止交互" + GetType());

    }

    public override void OnResume()
    {
        Debug.Log("面板继续交互" + GetType());
    }





    #endregion
}
