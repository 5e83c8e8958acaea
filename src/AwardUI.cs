/*
 * Runs the reward-box draw panel. OnEnter resets the view through Init. Clicking a box starts a
 * draw: Pirze rolls 500, 1000 or 1500 coins, and AwardInvoke reveals and credits the prize after
 * two seconds. OpenBoxClick then offers a second draw when a rewarded video is loaded and no offer
 * was made yet; otherwise it shows an interstitial and returns to the main panel. A box click on
 * the offer plays the video, and Update polls the ad manager until the reward arrives, giving a
 * doubled draw, or the video fails, leading back to the main panel.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
public class AwardUI : BasePanel
{
    public CanvasGroup canvasGroup;

    public GameObject OpenBox;
    public GameObject DropBox;

    /// <summary>
    /// False for the first draw. OpenBoxClick sets it, so later box clicks play the rewarded video
    /// instead of drawing directly. Init clears it.
    /// </summary>
    private bool isRVDarw;

    private Image m_Award;
    public Text m_AwardNumber;

    public Text m_PlayeGold;

    public Text m_RvFinishText;

    public Text m_RVGetHit;
    public Button m_ClickExit;

    public AwardAnimatorFinish m_AwardAnimator;

    public List<Image> m_Images;

    private Button[] m_BoxButton;

    /// <summary>
    /// Set when a rewarded video is started from this panel. Update polls the ad result only while
    /// it is true and clears it on reward or failure.
    /// </summary>
    public bool is_RVFinish = false;
    // Rewarded-video form number of the doubled draw (ShopUI uses 1 and 2).
    const int NextWheel = 3;

    private void Awake()
    {

        canvasGroup = transform.GetComponent<CanvasGroup>();
        // Collected once. GetComponentsInChildren without includeInactive skips buttons that are
        // inactive at this point.
        m_BoxButton = DropBox.transform.GetComponentsInChildren<Button>();
        for (int i = 0; i < m_BoxButton.Length; i++)
        {
            // A child named Exit gets no draw listener; every other box button calls ButtonClick.
            if (m_BoxButton[i].gameObject.name.Equals("Exit"))
            { continue; }
            m_BoxButton[i].onClick.AddListener(() => { ButtonClick(); });
        }
        m_ClickExit.onClick.AddListener(ClickExitCallBake);
    }

    void Init()
    {
        for (int i = 0; i < m_Images.Count; i++)
            m_Images[i].gameObject.SetActive(false);

        m_PlayeGold.text = SignInstance<SaveManager>._Inst.GetPlayerGold.ToString();
        m_RvFinishText.text = LanguageC.GetLanguageText("language_Award");
        m_RVGetHit.text = string.Empty;
        isRVDarw = false;
        DropBox.gameObject.SetActive(true);
        m_AwardNumber.text = string.Empty;


        // Re-shows the parent of each collected box button. The exit button stays disabled until a
        // second draw is offered.
        for (int i = 0; i < m_BoxButton.Length; i++)
        {
            m_BoxButton[i].transform.parent.gameObject.SetActive(true);
        }
        m_ClickExit.interactable = false;

    }

    void ButtonClick()
    {
        Debug.Log("准备抽奖");
        // The first click draws at once with the normal prize. After the second-draw offer, a
        // click requests the video instead.
        if (!isRVDarw)
        {
            m_AwardAnimator.Init();

            DropBox.gameObject.SetActive(false);
            OpenBox.gameObject.SetActive(true);
            int Price = Pirze(0);
            StartCoroutine(AwardInvoke(Price));

        }
        else
        {
            AwardRvPlay();
            AppsFlyer.trackRichEvent("Click_One more_RV", new Dictionary<string, string>());
        }
    }


    ///<summary>
    ///<para>无广告调用抽奖,广告调用在Update中</para>
    ///</summary>
    IEnumerator AwardInvoke(int price)
    {
        // The two-second wait delays both the prize text and the gold credit.
        yield return new WaitForSeconds(2.0f);
        m_AwardNumber.text = "x" + price;
        SendAward(price);
        StopCoroutine(AwardInvoke(price));
    }

    /// <summary>
    /// 播放第二次抽奖的广告
    /// </summary>
    public void AwardRvPlay()
    {
        // Without a loaded video nothing happens: is_RVFinish stays false and the click has no
        // effect.
        if (AdsManager._inst.IsRewardVideoLoaded())
        {
            AdsManager._inst.ShowRewardVideo(NextWheel);
            is_RVFinish = true;
        }
    }

    /// <summary>
    /// 选择抽奖
    /// </summary>
    public void OpenBoxClick()
    {
        // The second-draw offer is made once per visit, and only when a rewarded video is ready.
        // Otherwise an interstitial is shown and the panel switches to main.
        if (!isRVDarw && AdsManager._inst.IsRewardVideoLoaded())
        {
            OpenDropBox();
            isRVDarw = true;
        }
        else
        {
            AdsManager._inst.ShowInterstitialAd(ShowAdType.Wheel);
            AppsFlyer.trackRichEvent("af_AdInsertShow", new Dictionary<string, string>() { { "af_AdInsertShow_Type", ((int)ShowAdType.Wheel).ToString() } });

            UIPanelManager.Instance.PopPanel();
            UIPanelManager.Instance.PushPanel(UIPanelType.Main.ToString());
        }

    }

    /// <summary>
    /// 点击开始后的换ui
    /// </summary>
    void OpenDropBox()
    {
        // Shows the extra images, brings the box view back for the second pick, and enables the
        // exit button.
        for (int i = 0; i < m_Images.Count; i++)
            m_Images[i].gameObject.SetActive(true);

        DropBox.gameObject.SetActive(true);
        OpenBox.gameObject.SetActive(false);

        m_RvFinishText.text = LanguageC.GetLanguageText("language_Clickexit");
        m_ClickExit.interactable = true;
        m_RVGetHit.text = LanguageC.GetLanguageText("language_lookRV");
    }

    /// <summary>
    ///点击退出 
    /// </summary>
    public void ClickExitCallBake()
    {
        AdsManager._inst.ShowInterstitialAd(ShowAdType.Wheel);
        AppsFlyer.trackRichEvent("af_AdInsertShow", new Dictionary<string, string>() { { "af_AdInsertShow_Type", ((int)ShowAdType.Wheel).ToString() } });
        UIPanelManager.Instance.PopPanel();
        UIPanelManager.Instance.PushPanel(UIPanelType.Main.ToString());

        AppsFlyer.trackRichEvent("Click_No_RV", new Dictionary<string, string>());
    }


    /// <summary>
    /// 调用第二次抽奖
    /// </summary>
    public void Update()
    {
        if (is_RVFinish)
        {
            if (AdsManager._inst.IsGetReward())
            {
                is_RVFinish = false;
                // A reward for a video started with another form number only clears the flag here.
                if (AdsManager._inst.Basic_Form == NextWheel)
                {
                    m_AwardAnimator.Init();

                    DropBox.gameObject.SetActive(false);
                    OpenBox.gameObject.SetActive(true);
                    // Pirze(1) doubles the prize, e.g. a roll of 45 gives 2000.
                    int Price = Pirze(1);
                    StartCoroutine(AwardInvoke(Price));
                    AppsFlyer.trackRichEvent("Show_One more_RV", new Dictionary<string, string>());
                }

            }
            if (AdsManager._inst.isVideoFailed)
            {
                is_RVFinish = false;
                // A failed video for this form shows an interstitial and returns to the main panel
                // with no second prize.
                if (AdsManager._inst.Basic_Form == NextWheel)
                {
                    AdsManager._inst.ShowInterstitialAd(ShowAdType.Wheel);
                    AppsFlyer.trackRichEvent("af_AdInsertShow", new Dictionary<string, string>() { { "af_AdInsertShow_Type", ((int)ShowAdType.Wheel).ToString() } });

                    UIPanelManager.Instance.PopPanel();
                    UIPanelManager.Instance.PushPanel(UIPanelType.Main.ToString());
                }
            }
        }
    }

    private void ExitInit()
    {
        OpenBox.gameObject.SetActive(false);
        m_AwardNumber.text = string.Empty;
        DropBox.gameObject.SetActive(false);
    }


    /// <summary>
    /// 计算奖励
    /// </summary>
    public int Pirze(int isRv)
    {
        int temp = 0;
        // The int overload of Range returns 0 to 99. So 0–20 (21%) gives 1500, 21–60 (40%) gives
        // 1000, and 61–99 (39%) gives 500.
        int random = UnityEngine.Random.Range(0, 100);
        if (random <= 20)
        {
            temp = 1500;
        }
        else if (random <= 60)
        {
            temp = 1000;
        }
        else
        {
            temp = 500;
        }
        // Any non-zero isRv doubles the prize, so the doubled draw yields 1000, 2000 or 3000.
        if (isRv != 0)
        {
            temp *= 2;
        }



        return temp;
    }


    void SendAward(int gold)
    {
        // Uses the same save setter as AccountShow. The label shows the value read back
        // afterwards.
        SignInstance<SaveManager>._Inst.GetPlayerGold = gold;
        m_PlayeGold.text = SignInstance<SaveManager>._Inst.GetPlayerGold.ToString();

    }

    public override void OnEnter()
    {
        Debug.Log("进入" + this.GetType());
        canvasGroup.alpha = 1;
        canvasGroup.blocksRaycasts = true;
        Init();
    }
    public override void OnExit()
    {
        Debug.Log("离开" + this.GetType());
        canvasGroup.alpha = 0;
        canvasGroup.blocksRaycasts = false;
        // Hides both box views and clears the prize text, so the next visit starts from the state
        // Init builds.
        ExitInit();
    }
    public override void OnPause()
    {
    }
    public override void OnResume()
    {
    }
}
