/*
 * In-round HUD showing health, gold, score and a combo counter. KillShow raises the combo and
 * fills the combo bar. DoubleReduce, run every frame from Update, drains that bar, so the combo
 * returns to zero five seconds after the last kill. BruiseShow and ResurgenceShow map hit points
 * onto the health fill, and a blinking coroutine runs while health is low. The static
 * m_IsPlayTeaching flag, set by Init, makes Update blink the tutorial hint; while it is false the
 * hint and the tutorial markers are kept hidden.
 */
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using SELNOVIA;
using UnityEngine.UI;
using UnityEngine;

public class CombatUI : BasePanel
{
    public CanvasGroup canvasGroup;

    [Header("教学按钮")]
    public GameObject m_InputTeaching;

    [Header("教学提示框")]
    public GameObject m_TeachingHint;

    [Header("左边内容")]
    public GameObject m_LeftGame;

    [Header("右边内容")]
    public GameObject m_RightGame;

    [Header("右边金币")]
    public GameObject m_RightGold;

    [Header("连击进度条")]
    public Slider m_DoubleHit;

    [Header("连击数")]
    public Text m_DounbleNumber;

    [Header("生命值")]
    public Image m_Life;

    [Header("金币数")]
    public Text m_GoldNumber;

    [Header("分数")]
    public Text m_Grade;

    [Header("连击遮罩")]
    public Text m_Double_HitAplane;

    [Header("连击数字遮罩")]
    public Text m_DoubleNumbleAplane;

    private bool isDouble;

    /// <summary>
    /// Current combo. It is reset when the combo bar drains or on revival.
    /// </summary>
    private int doubleNumer = 0;

    /// <summary>
    /// Seconds since the tutorial hint last toggled.
    /// </summary>
    private float DownTime;

    [Header("多语言(生命)")]
    public Text L_life;

    [Header("多语言(连击)")]
    public Text L_doubleHit;

    [Header("多语言(教学)")]
    public Text L_Teaching;

    /// <summary>
    /// Static, so the tutorial state is shared with code outside this panel. Init turns it on.
    /// </summary>
    public static bool m_IsPlayTeaching = false;
    public static bool isResurgence = false;

    public static CombatUI Instance;

    private Vector3 m_LeftStart1;

    private Vector3 m_RightState2;

    private Vector3 m_RightGold3;

    public void Update()
    {

        if (m_IsPlayTeaching)
        {
            // Toggling each time one second accumulates gives a one-second-on, one-second-off
            // blink.
            DownTime += Time.deltaTime;
            if (DownTime >= 1)
            {
                DownTime = 0;
                m_TeachingHint.gameObject.SetActive(!m_TeachingHint.gameObject.activeSelf);
            }
        }
        else
        {
            // Once the tutorial ends, the hint and both tutorial children are hidden every frame.
            // Init shows the children again.
            m_TeachingHint.gameObject.SetActive(false);
            m_InputTeaching.transform.GetChild(0).gameObject.SetActive(false);
            m_InputTeaching.transform.GetChild(1).gameObject.SetActive(false);
        }
        DoubleReduce();
    }

    private void Awake()
    {
        canvasGroup = transform.GetComponent<CanvasGroup>();
        // World positions captured before any tween moves the groups.
        m_LeftStart1 = m_LeftGame.transform.position;
        m_RightState2 = m_RightGame.transform.position;
        m_RightGold3 = m_RightGold.transform.position;

        Instance = this;
    }
    private void Start()
    {
        Language();
    }

    void Language()
    {
        L_life.text = LanguageC.GetLanguageText("language_Life");
        L_doubleHit.text = LanguageC.GetLanguageText("language_Hit");
        L_Teaching.text = LanguageC.GetLanguageText("language_Teaching");


        // The overlay copies the localized combo label so both show the same word.
        m_Double_HitAplane.text = L_doubleHit.text;
    }

    void DoTweenEnter()
    {
        // World-space x targets: the left group moves to -1.3, the right group and the gold to
        // 1.5. DoTweenExit moves all three back to x 0.
        m_LeftGame.transform.DOMoveX(-1.3f, 0.3f);
        m_RightGame.transform.DOMoveX(1.5f, 0.3f);
        m_RightGold.transform.DOMoveX(1.5f, 0.35f);
    }


    void Record()
    {
    }

    void DoTweenExit()
    {
        m_LeftGame.transform.DOMoveX(0f, 0.3f);
        m_RightGame.transform.DOMoveX(0, 0.3f);
        m_RightGold.transform.DOMoveX(0f, 0.35f);
        m_DoubleNumbleAplane.text = "x0";
    }

    /// <summary>
    /// 刷新显示
    /// </summary>
    public void Init()
    {
        m_InputTeaching.transform.GetChild(0).gameObject.SetActive(true);
        m_InputTeaching.transform.GetChild(1).gameObject.SetActive(true);
        // Resets the display for a new round: empty combo bar, full health, saved gold, score 0
        // and tutorial on.
        m_DoubleHit.value = 0;
        m_DounbleNumber.text = "x0";
        m_Life.fillAmount = 1;
        m_GoldNumber.text = SignInstance<SaveManager>._Inst.GetPlayerGold + string.Empty;
        m_Grade.text = 0 + string.Empty;
        m_IsPlayTeaching = true;
    }

    /// <summary>
    /// 杀敌时
    /// </summary>
    public void KillShow(int Grade)
    {
        m_Grade.text = Grade + string.Empty;

        // Every kill extends the combo, because DoubleReduce resets it only after the bar drains.
        doubleNumer++;

        m_DounbleNumber.text = "x" + doubleNumer;
        m_DoubleHit.value = 1;

        m_DoubleNumbleAplane.text = m_DounbleNumber.text;

        // Keeps the best combo in the task data; only a higher value replaces it.
        if (DataManager.Instance.taskeData.NowDouble < doubleNumer)
        {
            DataManager.Instance.taskeData.NowDouble = doubleNumer;
        }
        // The label pops to 1.4x over 0.1 s and shrinks back in the completion callback.
        L_doubleHit.transform.DOScale(Vector3.one * 1.4f, 0.1f).OnComplete(() =>
        {
            L_doubleHit.transform.DOScale(Vector3.one, 0.1f);
        });
        m_Double_HitAplane.transform.DOShakePosition(2.0f, this.transform.right * 20.0f, 60).OnComplete(() =>
        {
            // After the 2 s shake the overlay is placed back on the label's local position so the
            // two stay aligned.
            m_Double_HitAplane.transform.localPosition = L_doubleHit.transform.localPosition;
        });
        L_doubleHit.transform.DOShakePosition(2.0f, this.transform.right * 20.0f, 50);


        m_DounbleNumber.transform.DOScale(Vector3.one * 1.4f, 0.2f).OnComplete(() =>
        {
            m_DounbleNumber.transform.DOScale(Vector3.one, 0.2f);
        });

        // From the second consecutive kill on, the number and its overlay shake as well.
        if (doubleNumer >= 2)
        {
            m_DounbleNumber.transform.DOShakePosition(2.0f, this.transform.right * 10.0f, 30);

            m_DoubleNumbleAplane.transform.DOShakePosition(2.0f, this.transform.right * 10.0f, 60).OnComplete(() =>
            {
                m_DoubleNumbleAplane.transform.localPosition = m_DounbleNumber.transform.localPosition;
            });
        }
    }

    /// <summary>
    /// 被撞击时
    /// </summary>
    public void BruiseShow(int Hp)
    {
        Debug.Log(Hp);
        // Fill is Hp / 200: 200 fills the bar, 80 gives 0.4, and 0 or less empties it.
        m_Life.fillAmount = Hp / 200.0f;
        if (Hp <= 100)//Before
        {
            // At 100 or below the blink starts by name, so the string form of StopCoroutine below
            // can stop it.
            StartCoroutine("LifeBefore");
        }

        if (Hp <= 0)
        {
            StopCoroutine("LifeBefore");
        }
    }
    IEnumerator LifeBefore()
    {
        Color t_c = new Color(1, 1, 1, 0.3f);
        while (true)
        {
            yield return new WaitForSeconds(0.3f);
            // Every 0.3 s the bar fades to 30% alpha over 0.1 s and back to full over 0.1 s. The
            // loop runs until stopped.
            m_Life.DOColor(t_c, 0.1f).OnComplete(() => { m_Life.DOColor(new Color(1, 1, 1, 1), 0.1f); });
        }
    }
    /// <summary>
    /// 当金币被吃
    /// </summary>
    public void EatGoldShow()
    {
        m_GoldNumber.text = SignInstance<SaveManager>._Inst.GetPlayerGold + string.Empty;
    }
    /// <summary>
    /// 连击进度条
    /// </summary>
    public void DoubleReduce()
    {
        // Drains a fifth per second, so a full bar set by KillShow empties after 5 s. For example,
        // 3 s after a kill it reads 0.4.
        m_DoubleHit.value -= Time.deltaTime / 5;

        // Once the bar is empty, the combo and both combo texts reset to x0.
        if (m_DoubleHit.value <= 0)
        {
            doubleNumer = 0;
            m_DounbleNumber.text = "x" + doubleNumer;
            m_DoubleNumbleAplane.text = "x" + doubleNumer;
        }
    }
    /// <summary>
    /// 当复活时
    /// </summary>
    /// <param name="Hp">复活的最初血量默认在50左右</param>
    public void ResurgenceShow(int Hp)
    {
        doubleNumer = 0;
        m_DounbleNumber.text = "x" + doubleNumer;
        m_DoubleHit.value = 0;
        // Same mapping as BruiseShow, e.g. 50 gives 0.25. The combo is cleared first.
        m_Life.fillAmount = Hp / 200.0f;

    }
    public override void OnEnter()
    {
        m_DoubleNumbleAplane.text = "x0";
        Debug.Log("进入" + this.GetType());
        // Input is enabled at once, while the fade-in runs for 0.6 s.
        canvasGroup.blocksRaycasts = true;
        canvasGroup.DOFade(1, 0.6f);
        if (!isResurgence)
        {
            Debug.Log("进入重置");
        }

        AppsFlyer.trackRichEvent("af_UIShow", new Dictionary<string, string>() { { "af_UIShow_Name", "Combat" } });
    }
    public override void OnExit()
    {
        Debug.Log("离开" + this.GetType());
        canvasGroup.DOFade(0, 0.6f);
        // Input is cut immediately, while the alpha fades out over 0.6 s.
        canvasGroup.blocksRaycasts = false;
    }
    public override void OnPause()
    {
        Debug.Log("面板停止交互" + this.GetType());
        // Pause and resume switch input only; the panel stays visible.
        canvasGroup.blocksRaycasts = false;
    }

    public override void OnResume()
    {
        Debug.Log("面板继续交互" + this.GetType());
        canvasGroup.blocksRaycasts = true;
    }
}
