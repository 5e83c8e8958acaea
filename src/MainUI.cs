/*
 * Drives the main menu panel: it shows the saved level, experience, best score and gold, and
 * routes each menu button to a panel change, game-state change, store action or analytics event.
 * Awake wires all seven buttons to one shared callback, which tells them apart by comparing the
 * clicked GameObject. The panel base-class hooks (OnEnter, OnExit, OnPause, OnResume) show, hide
 * or freeze the panel through its CanvasGroup rather than deactivating it. OnEnter also restarts
 * two fill animations, which Update advances every frame.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using System.IO;

public class MainUI : BasePanel
{
    /// <summary>
    /// Set from this object's own CanvasGroup in Awake; every lifecycle hook toggles its alpha and
    /// blocksRaycasts.
    /// </summary>
    public CanvasGroup canvasGroup;
    /// <summary>
    /// Assigned in Awake, so it refers to the most recently awakened MainUI.
    /// </summary>
    public static MainUI Instance;
    [Header("开始游戏按钮")]
    public Button m_BeginGame;
    [Header("Noads按钮")]
    public Button m_Noads;
    [Header("设置按钮")]
    public Button m_Setting;
    [Header("商店按钮")]
    public Button m_Shop;
    [Header("自己广告按钮")]
    public Button m_MySelf;
    [Header("任务重置RV按钮")]
    public Button m_TaskReset;


    public Button m_Restor;

    [Header("经验")]
    public GameObject t_Experience;
    [Header("经验进度条")]
    public Slider t_ExpSlider;
    [Header("等级")]
    public Text t_Grade;
    [Header("距离升级")]
    public Text t_disGrade;
    [Header("最高分数")]
    public Text t_HeightScore;
    [Header("金币数量")]
    public Text t_GoldNumber;


    [Header("多语言(开始游戏)")]
    public Text L_PlayGame;
    [Header("多语言(任务)")]
    public Text L_Task;
    [Header("多语言(现在开始)")]
    public Text L_NowPlay;




    #region 专属于背景的东西
    //截屏的Image
    [Header("动态图片")]
    public Image m_SpriteTime;
    //动态
    [Header("动态图片2")]
    public Image m_SpriteTime2;
    
    #endregion 
    private void Awake()
    {
        // Registration happens once here, so every button must be assigned in the inspector before
        // Awake runs.
        Instance = this;
        canvasGroup = transform.GetComponent<CanvasGroup>();
        UIManager._Inst.AddCallBack(m_BeginGame, ButtonClickCallBack);
        UIManager._Inst.AddCallBack(m_Noads, ButtonClickCallBack);
        UIManager._Inst.AddCallBack(m_Setting, ButtonClickCallBack);
        UIManager._Inst.AddCallBack(m_Shop, ButtonClickCallBack);
        UIManager._Inst.AddCallBack(m_MySelf, ButtonClickCallBack);
        UIManager._Inst.AddCallBack(m_TaskReset, ButtonClickCallBack);
        UIManager._Inst.AddCallBack(m_Restor, ButtonClickCallBack);


        // Localized labels are filled only at Awake; a language switch needs Language called
        // again.
        Language();
        // The No Ads check also runs only here, so a purchase made later hides the button only if
        // CloseNoads is called again.
        CloseNoads();

    }
    /// <summary>
    /// Reads the saved values and rewrites every stat label and the slider. For example, Exp 30 and
    /// HeigExp 100 set the slider to 30 of 100 and show "70" followed by the localized needed text.
    /// </summary>
    public void Init()
    {
        int temp_Exp = SignInstance<SaveManager>._Inst.GetExp;
        int temp_HExp = SignInstance<SaveManager>._Inst.GetHeigExp;
        t_Grade.text = SignInstance<SaveManager>._Inst.GetGrade + "";
        t_HeightScore.text = SignInstance<SaveManager>._Inst.GetScore + "";
        t_GoldNumber.text = SignInstance<SaveManager>._Inst.GetPlayerGold + "";
        // Child order on t_Experience matters: child 0 shows current experience and child 1 the
        // threshold.
        t_Experience.transform.GetChild(0).GetComponent<Text>().text = temp_Exp + "";
        t_Experience.transform.GetChild(1).GetComponent<Text>().text = temp_HExp + "";

        Debug.Log(LanguageC.GetLanguageText("language_needed"));
        t_disGrade.text = "" + (temp_HExp - temp_Exp) + " " + LanguageC.GetLanguageText("language_needed");
        t_ExpSlider.maxValue = temp_HExp;
        t_ExpSlider.value = temp_Exp;
    }
    /// <summary>
    /// Updates gold only, which is cheaper than Init after a purchase or reward.
    /// </summary>
    public void RefreshUI()
    {
        t_GoldNumber.text = SignInstance<SaveManager>._Inst.GetPlayerGold + "";
    }

    public void CloseNoads()
    {
        if(PurchaseManager.isNoAds == true)
        {
            this.m_Noads.gameObject.SetActive(false);
        }
    }

    public void Language()
    {
        L_PlayGame.text = LanguageC.GetLanguageText("language_Play");
        L_Task.text = LanguageC.GetLanguageText("language_Task") + ":";
        L_NowPlay.text = LanguageC.GetLanguageText("language_nowplay");

    }

    private void Update()
    {
        if(Input.GetKeyDown(KeyCode.Q))
        {
            UIPanelManager.Instance.PushPanel("Award");
        }
        // fillAmount is clamped to 0..1, so after SpriteAddTime resets it, each image fills
        // completely in half a second (rate 2 per second) and then stays full.
        m_SpriteTime.fillAmount += Time.deltaTime * 2;
        m_SpriteTime2.fillAmount += Time.deltaTime * 2;
    }


    ///截屏
    public Texture2D CaptureScreen(Camera came, Rect r)
    {
        RenderTexture rt = new RenderTexture((int)r.width, (int)r.height, 0);
        came.targetTexture = rt;
        came.Render();
        RenderTexture.active = rt;

        Texture2D screenShot = new Texture2D((int)r.width, (int)r.height, TextureFormat.RGB24, false);
        screenShot.ReadPixels(r, 0, 0);//读取矩形像素到纹理，从目标tran的左下角为起点开始读取  
        screenShot.Apply();
        //重置相关参数，以使用camera继续在屏幕上显示  
        came.targetTexture = null;
        // The active target and camera target are cleared before the RenderTexture is destroyed,
        // so neither still points at a destroyed object.
        RenderTexture.active = null;
        Destroy(rt);
        //获取这个字节。  
        byte[] bytes = screenShot.EncodeToPNG();
        // Each capture overwrites the same PNG file under Application.persistentDataPath.
        string filename = Application.persistentDataPath + "/ScreenShot.png";
        System.IO.File.WriteAllBytes(filename, bytes);
        return screenShot;
    }


    //动态图片获得时间
    private void SpriteAddTime()
    {
        m_SpriteTime.fillAmount = 0;
        m_SpriteTime2.fillAmount = 0;
    }
    /// <summary>
    /// Fills restart before the panel becomes visible, and Init runs last so the labels reflect the
    /// current save data on every entry.
    /// </summary>
    public override void OnEnter()
    {
        SpriteAddTime();
        Debug.Log("进入" + this.GetType());
        canvasGroup.alpha = 1;
        canvasGroup.blocksRaycasts = true;
        Init();        

    }

    public override void OnExit()
    {
        Debug.Log("离开" + this.GetType());
        // The GameObject stays active, so Update and the fill animation keep running while the
        // panel is hidden.
        canvasGroup.alpha = 0;
        canvasGroup.blocksRaycasts = false;
    }
    /// <summary>
    /// 暂停交互
    /// </summary>
    public override void OnPause()
    {
        canvasGroup.blocksRaycasts = false;
        Debug.Log("面板停止交互" + this.GetType());
    }
    /// <summary>
    /// 开始交互
    /// </summary>
    public override void OnResume()
    {
        canvasGroup.blocksRaycasts = true;
        Debug.Log("面板继续交互" + this.GetType());
    }
    //按钮的回调
    public void ButtonClickCallBack(GameObject obj)
    {
        AudioManager.Instance.PlaySound(11);
        if (obj == m_BeginGame.gameObject)
        {
            Debug.Log("点击开始");
            // The menu is popped before the state changes to Play, so it is already off the panel
            // stack when gameplay starts.
            UIPanelManager.Instance.PopPanel();
            SignInstance<GameManager>._Inst.ChangeState(GameState.Play);
            Debug.Log("开始了");
            var param = "af_ButtonClick";
            var param2 = new Dictionary<string, string>();
            var param3 = "1";
            // Each branch sends af_ButtonClick with its own af_ButtonClick_Name code, so these
            // codes must stay distinct per button.
            param2.Add("af_ButtonClick_Name", param3);
            AppsFlyer.trackRichEvent(param, param2);
            AppsFlyer.trackRichEvent("Click_Start Game", new Dictionary<string, string>());
        }
        else if (obj == m_MySelf.gameObject)
        {
            Debug.Log("点击自己广告按钮");
            Application.OpenURL("https://play.google.com/store/apps/details?id=YOUR_APP_ID");
            var param = "af_ButtonClick";
            var param2 = new Dictionary<string, string>();
            var param3 = "12";
            param2.Add("af_ButtonClick_Name", param3);
            AppsFlyer.trackRichEvent(param, param2);

            param = "af_MySelfAds";
            param2 = new Dictionary<string, string>();
            param3 = "1";
            param2.Add("af_MySelfAds_Type", param3);
            AppsFlyer.trackRichEvent(param, param2);
        }
        else if (obj == m_Noads.gameObject)
        {
            Debug.Log("点击Noads按钮");

            SignInstance<GameMain>._Inst.PuchShop("NoAds");
            var param = "af_ButtonClick";
            var param2 = new Dictionary<string, string>();
            var param3 = "2";
            param2.Add("af_ButtonClick_Name", param3);
            AppsFlyer.trackRichEvent(param, param2);
            AppsFlyer.trackRichEvent("Pay_No Ads", new Dictionary<string, string>());

        }
        else if (obj == m_Setting.gameObject)
        {
            UIPanelManager.Instance.PushPanel("Setting");
       


            var param = "af_ButtonClick";
            var param2 = new Dictionary<string, string>();
            var param3 = "3";
            param2.Add("af_ButtonClick_Name", param3);
            AppsFlyer.trackRichEvent(param, param2);
        }
        else if (obj == m_Shop.gameObject)
        {
            Debug.Log("点击商店按钮");
            // The menu is replaced rather than paused: it is popped, Shop is pushed, and
            // ShopUI.Instance runs its entry tween right after the push.
            UIPanelManager.Instance.PopPanel();
            UIPanelManager.Instance.PushPanel("Shop");
            ShopUI.Instance.DoTweenEnter();

            var param = "af_ButtonClick";
            var param2 = new Dictionary<string, string>();
            var param3 = "4";
            param2.Add("af_ButtonClick_Name", param3);
            AppsFlyer.trackRichEvent(param, param2);

            param = "af_ShoppingData";
            param2 = new Dictionary<string, string>();
            param3 = "1";
            param2.Add("af_ShoppingData_Type", param3);
            AppsFlyer.trackRichEvent(param, param2);
        }
        else if (obj == m_TaskReset.gameObject)
        {
            Debug.Log("点击重置任务");
            var param = "af_ButtonClick";
            var param2 = new Dictionary<string, string>();
            var param3 = "5";
            param2.Add("af_ButtonClick_Name", param3);
            AppsFlyer.trackRichEvent(param, param2);
            AppsFlyer.trackRichEvent("Click_Mission_RV", new Dictionary<string, string>());
        }
        else if (obj == m_Restor.gameObject)
        {
            // Unlike the other buttons, Restor sends no analytics event.
            SignInstance<GameMain>._Inst.Restor();
            Debug.Log("点击Restor");
        }

    }
}
