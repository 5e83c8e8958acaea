/*
 * Drives the end-of-round results panel. AccountShow takes one round number and feeds it into
 * saved gold, experience and best score. It then animates three things as coroutines: the gold
 * counter counts up, the round-gold counter counts down, and the experience bar fills. A level-up
 * inside AccountShow sets isUP, which the continue button later reads to open the award panel;
 * without it, the button shows an interstitial and returns to the main panel. OnEnter stops any
 * coroutines left from the previous showing, and the canvas group's blocksRaycasts flag doubles as
 * the "shown" test in Update.
 */
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using SELNOVIA;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;


public class AccountUI : BasePanel
{
    /// <summary>
    /// Set in Awake to the instance that woke last, so other code can reach the panel without
    /// holding a reference.
    /// </summary>
    public static AccountUI Instance;

    public CanvasGroup canvasGroup;

    [Header("分享按钮")]
    public Button m_Share;

    [Header("自己广告按钮")]
    public Button m_MySelf;

    [Header("点击继续按钮")]
    public Button m_ClickContinue;

    [Header("多语言(游戏结束)")]
    public Text L_GameOver;

    [Header("多语言(得分)")]
    public Text L_Score;

    [Header("多语言(分享)")]
    public Text L_Share;

    [Header("多语言(继续)")]
    public Text L_Continue;

    [Header("主角等级")]
    public Text t_Grade;

    [Header("主角经验值")]
    public Slider t_ExpSlider;

    [Header("主角金币数")]
    public Text t_GoldNumber;

    [Header("最高分数")]
    public Text t_HeightScore;

    [Header("这局分数")]
    public Text t_NowScore;

    [Header("这局应该得到的金币")]
    public Text t_oughtGetGold;

    [Header("经验值")]
    public GameObject t_Exp;

    [Header("左边的Dotween")]
    public GameObject LeftDotween;

    [Header("右边的Dotween")]
    public GameObject RightDotween;

    /// <summary>
    /// Local positions recorded in Awake. DoTweenExit snaps the two side groups back here so the
    /// next DotweenEnterMove slides them in again.
    /// </summary>
    private Vector3 leftStart;
    private Vector3 RightStart;

    public Image Images;
    /// <summary>
    /// Set when AccountShow levels the player up. The continue button reads it and clears it, so
    /// the detour to the award panel happens once per level-up.
    /// </summary>
    private bool isUP = false;
    private void Awake()
    {
        // Replaces any inspector value with this object's own CanvasGroup, which OnEnter and
        // OnExit switch on and off.
        canvasGroup = transform.GetComponent<CanvasGroup>();
        Instance = this;
        leftStart = LeftDotween.transform.localPosition;
        RightStart = RightDotween.transform.localPosition;
    }

    private void Start()
    {
        Language();
        Init();
    }

    void Update()
    {
        // The K key jumps straight from this panel to the award panel while it is shown.
        if (Input.GetKeyDown(KeyCode.K) && canvasGroup.blocksRaycasts)
        {
            UIPanelManager.Instance.PopPanel();
            UIPanelManager.Instance.PushPanel(UIPanelType.Award.ToString());
        }
    }

    void Language()
    {
        L_GameOver.text = LanguageC.GetLanguageText("language_Over");
        L_Score.text = LanguageC.GetLanguageText("language_Score");
        L_Share.text = LanguageC.GetLanguageText("language_Share");
        L_Continue.text = LanguageC.GetLanguageText("language_Continue");
    }

    public void Init()
    {
        // All three buttons share one handler, which tells them apart by the GameObject it
        // receives. Start is the only caller of Init in this class.
        UIManager._Inst.AddCallBack(m_Share, AddCallBack);
        UIManager._Inst.AddCallBack(m_MySelf, AddCallBack);
        UIManager._Inst.AddCallBack(m_ClickContinue, AddCallBack);
    }

    public void AddCallBack(GameObject obj)
    {
        // The click sound plays for every button before the branch picks the action.
        AudioManager.Instance.PlaySound((int)AudioType.Open_Close);
        if (obj == m_Share.gameObject)
        {
            print("分享");
            AppsFlyer.trackRichEvent("af_ButtonClick", new Dictionary<string, string>() { { "af_ButtonClick_Name", ((int)ButtonName.Share).ToString() } });
            AppsFlyer.trackRichEvent("Click_Share", new Dictionary<string, string>());

        }
        else if (obj == m_MySelf.gameObject)
        {
            print("自己广告");
            UnityEngine.Application.OpenURL("https://play.google.com/store/apps/details?id=com.example.game");
            AppsFlyer.trackRichEvent("af_ButtonClick", new Dictionary<string, string>() { { "af_ButtonClick_Name", ((int)ButtonName.MySelf).ToString() } });
            AppsFlyer.trackRichEvent("af_MySelfAds", new Dictionary<string, string>() { { "af_MySelfAds_Type", ((int)AdsType.Icon).ToString() } });


        }
        else if (obj == m_ClickContinue.gameObject)
        {
            AppsFlyer.trackRichEvent("af_AdInsertShow", new Dictionary<string, string>() { { "af_AdInsertShow_Type", ((int)ShowAdType.LoseInterstitial).ToString() } });
            // Continue reactivates the player object, then runs DieReset before PlayerMoveInit.
            // The task state is updated before the panel changes.
            SignInstance<SceneManagers>._Inst.m_PlayerGame.gameObject.SetActive(true);
            SignInstance<SceneManagers>._Inst.m_PlayerGame.GetComponent<Player>().DieReset();
            print("继续");
            SignInstance<SceneManagers>._Inst.m_PlayerGame.GetComponent<Player>().PlayerMoveInit();


            AppsFlyer.trackRichEvent("af_ButtonClick", new Dictionary<string, string>() { { "af_ButtonClick_Name", ((int)ButtonName.ClickContinue).ToString() } });
            AppsFlyer.trackRichEvent("Click_Continue", new Dictionary<string, string>());
            SignInstance<TaskTestController>._Inst.UpdateTask();
            // After a level-up the interstitial is skipped and the award panel replaces this one.
            // Clearing isUP makes the next continue take the normal route.
            if (isUP)
            {
                UIPanelManager.Instance.PopPanel();
                UIPanelManager.Instance.PushPanel(UIPanelType.Award.ToString());
                isUP = false;
                return;
            }
            // Without a level-up, an interstitial is requested and the main panel replaces this
            // one, using the same pop-then-push pair as the other switches.
            AdsManager._inst.ShowInterstitialAd(ShowAdType.LoseInterstitial);
            UIPanelManager.Instance.PopPanel();
            UIPanelManager.Instance.PushPanel(UIPanelType.Main.ToString());
        }
    }

    ///<summary>
    ///<para>开始结算</para>
    ///<para>需要传入的参数为 击杀增加的金币数量</para>
    ///</summary>
    public void AccountShow(int Score)
    {
        // Gold as saved before this round's value is stored. It is the starting point of the gold
        // count-up.
        int old_value = SignInstance<SaveManager>._Inst.GetPlayerGold;

        // Slides the round-gold group (the parent of t_oughtGetGold) to local x 0 over 0.3 s.
        // Reduce slides it back out when its count-down ends.
        t_oughtGetGold.transform.parent.transform.DOLocalMoveX(0, 0.3f);

        // The same Score value is used below for gold, experience and the best-score check.
        SignInstance<SaveManager>._Inst.GetPlayerGold = Score;
        AppsFlyer.trackRichEvent("af_CurrencyOut", new Dictionary<string, string>() { { "af_CurrencyOut_Type", "3" }, { "af_CurrencyOut_Number", Score + "" } });


        // A compound assignment evaluates to the value it stores, so oldVale is the experience
        // after adding Score, e.g. 250 + 80 = 330.
        int oldVale = (SignInstance<SaveManager>._Inst.GetExp += Score);



        // Read back after the assignment above, so the count-up ends at whatever the save now
        // holds.
        int Values = SignInstance<SaveManager>._Inst.GetPlayerGold;

        int ScoreValue = SignInstance<SaveManager>._Inst.GetScore;

        StartCoroutine(ModerateMoney(Values, old_value, t_GoldNumber));

        StartCoroutine(Reduce(Score, 0, t_oughtGetGold));

        // Experience needed to leave the current grade, looked up with the grade as the index into
        // gradeDatas.
        int TempValue = GradeValue.gradeDatas[SignInstance<SaveManager>._Inst.GetGrade].empvalue;

        // Example: a threshold of 300 and 330 experience raise the grade by one and set experience
        // to 0, so the extra 30 is not kept. The bar's maximum becomes the next grade's threshold
        // and the bar targets 0. Only one grade is gained per call, and gradeDatas needs an entry
        // for the new grade.
        if (oldVale >= TempValue)
        {
            SignInstance<SaveManager>._Inst.GetGrade++;
            AppsFlyer.trackRichEvent("af_PlayerUp", new Dictionary<string, string>() { { "af_PlayerUp_Grade", "" + SignInstance<SaveManager>._Inst.GetGrade } });
            SignInstance<SaveManager>._Inst.GetExp = 0;
            SignInstance<SaveManager>._Inst.GetHeigExp = GradeValue.gradeDatas[SignInstance<SaveManager>._Inst.GetGrade].empvalue;
            AccountUpgrade();
            oldVale = 0;
            TempValue = SignInstance<SaveManager>._Inst.GetHeigExp;
            isUP = true;
        }

        // Child 0 shows the current experience and child 1 the threshold, e.g. 250 and 300, or 0
        // and the new threshold after a level-up.
        t_Exp.transform.GetChild(0).GetComponent<Text>().text = oldVale + string.Empty;
        t_Exp.transform.GetChild(1).GetComponent<Text>().text = TempValue + string.Empty;

        t_ExpSlider.maxValue = TempValue;

        StartCoroutine(ExpLerp(oldVale));

        t_oughtGetGold.text = Score.ToString();
        t_Grade.text = string.Empty + SignInstance<SaveManager>._Inst.GetGrade;
        t_NowScore.text = string.Empty + Score;
        // Only a strictly higher score replaces the saved best. A tie keeps the old record and
        // skips AccountSurpass.
        if (Score > ScoreValue)
        {
            AccountSurpass();
            SignInstance<SaveManager>._Inst.GetScore = Score;
            ScoreValue = Score;
        }
        t_HeightScore.text = ScoreValue + string.Empty;
    }


    ///<summary>
    ///<para>金币结算动画</para>
    ///<para>int max代表需要变化到多少</para>
    ///<para>int min代表需要需要从多少开始</para>
    ///<para>text代表控制UI</para>
    ///</summary>
    IEnumerator ModerateMoney(int max, int min, Text text)
    {
        // Counts from min toward max in steps of one hundredth of the gap, at least 1, waiting
        // about one frame per step. Example: 200 to 1200 steps by 10, about 100 updates, and the
        // final line sets the exact 1200. If max is below min the loop is skipped and max shows at
        // once.
        int Goldall = min;
        int all = Mathf.Max(1, (max - min) / 100);
        while (max >= Goldall)
        {
            yield return new WaitForSeconds(Time.deltaTime);
            Goldall += all;
            text.text = Goldall.ToString();
        }
        text.text = max.ToString();
        StopCoroutine(ModerateMoney(max, min, text));
    }


    ///<summary>
    ///<para>金币结算动画</para>
    ///<para>int max代表需要需要从多少开始</para>
    ///<para>int min代表需要变化到多少</para>
    ///<para>text代表控制UI</para>
    ///</summary>
    IEnumerator Reduce(int max, int min, Text text)
    {
        // Counts from max down to min by one hundredth of the gap, at least 1. Example: 250 to 0
        // steps by 2 over about 125 updates. With a max of 0 the loop is skipped and 0 shows at
        // once.
        int Goldall = max;
        int all = Mathf.Max(1, (max - min) / 100);
        while (Goldall > min)
        {
            yield return new WaitForSeconds(Time.deltaTime);
            Goldall -= all;
            text.text = Goldall.ToString();
        }
        text.text = min.ToString();
        // Only the round-gold label slides its group out to local x 500, undoing the slide-in done
        // by AccountShow.
        if (text.gameObject == t_oughtGetGold.gameObject)
        {
            t_oughtGetGold.transform.parent.transform.DOLocalMoveX(500.0f, 0.3f);

        }
        StopCoroutine(Reduce(max, min, text));
    }

    ///<summary>
    ///<para>经验值进度条</para>
    ///</summary>
    IEnumerator ExpLerp(int expNumber)
    {
        // Raises the bar by about 1500 units per second of frame time, one step every 0.01 s, then
        // sets the exact value. After a level-up expNumber is 0, so the loop is normally skipped
        // and the bar drops straight to 0.
        while (t_ExpSlider.value < expNumber)
        {
            t_ExpSlider.value += Time.deltaTime * 1500.0f;
            yield return new WaitForSeconds(0.01f);
        }
        t_ExpSlider.value = expNumber;
        StopCoroutine(ExpLerp(expNumber));
    }

    void DotweenEnterMove()
    {
        // Both side groups slide to local x 0 in 0.4 s. DoTweenExit puts them back at their Awake
        // positions instantly, without a tween.
        LeftDotween.transform.DOLocalMoveX(0, 0.40f);
        RightDotween.transform.DOLocalMoveX(0, 0.40f);
    }

    void DoTweenExit()
    {
        LeftDotween.transform.localPosition = leftStart;
        RightDotween.transform.localPosition = RightStart;
    }



    /// <summary>
    /// 经验值增加
    /// </summary>
    public void AccountUpgrade()
    {
        print("打开宝箱产生特效");
    }
    /// <summary>
    /// 突破记录
    /// </summary>
    public void AccountSurpass()
    {
        print("超越之前的分数");
    }



    public override void OnEnter()
    {
        // Stops the count-up and bar coroutines left from a previous showing so they no longer
        // write to the labels.
        StopAllCoroutines();
        Debug.Log("进入" + this.GetType());
        canvasGroup.alpha = 1;
        canvasGroup.blocksRaycasts = true;
        DotweenEnterMove();
        AppsFlyer.trackRichEvent("af_UIShow", new Dictionary<string, string>() { { "af_UIShow_Name", "Account" } });

        // The gold label starts from the saved value each time the panel opens.
        t_GoldNumber.text = SignInstance<SaveManager>._Inst.GetPlayerGold.ToString();
    }
    public override void OnExit()
    {
        Debug.Log("离开" + this.GetType());
        DoTweenExit();
        // Hiding through alpha and blocksRaycasts leaves the object active. Setting blocksRaycasts
        // to false also turns off the K shortcut in Update.
        canvasGroup.alpha = 0;
        canvasGroup.blocksRaycasts = false;
    }
    public override void OnPause()
    {
        Debug.Log("面板停止交互" + this.GetType());
    }
    public override void OnResume()
    {
        Debug.Log("面板继续交互" + this.GetType());
    }
}
