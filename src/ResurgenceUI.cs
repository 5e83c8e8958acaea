using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Shown after a death: revive by a rewarded video, or skip to game over.
/// </summary>
public class ResurgenceUI : BasePanel
{
    /// <summary>Rewarded-video form number of the revive.</summary>
    const int ReviveForm = 4;
    public CanvasGroup canvasGroup;
    public Button m_Revive;
    public Button m_Skip;
    public static Player playerBase;
    bool isRVfinish = false;

    private void Awake()
    {
        canvasGroup = transform.GetComponent<CanvasGroup>();
        m_Revive.onClick.AddListener(Revive);
        m_Skip.onClick.AddListener(Skip);
    }

    void Revive()
    {
        if (AdsManager._inst.IsRewardVideoLoaded())
        {
            AdsManager._inst.ShowRewardVideo(ReviveForm);
            isRVfinish = true;
        }
    }

    void Skip()
    {
        playerBase.BanResurgence();
        SignInstance<GameManager>._Inst.ChangeState(GameState.GameOver);
    }

    private void Update()
    {
        if (isRVfinish && AdsManager._inst.IsGetReward())
        {
            isRVfinish = false;
            if (AdsManager._inst.Basic_Form == ReviveForm)
            {
                playerBase.PlayerResurgence();
            }
        }
    }

    public override void OnEnter()
    {
        Debug.Log("进入" + this.GetType());
        canvasGroup.alpha = 1;
        canvasGroup.blocksRaycasts = true;
    }

    public override void OnExit()
    {
        Debug.Log("离开" + this.GetType());
        canvasGroup.alpha = 0;
        canvasGroup.blocksRaycasts = false;
    }

    public override void OnPause()
    {
        canvasGroup.blocksRaycasts = false;
        Debug.Log("面板停止交互" + this.GetType());
    }

    public override void OnResume()
    {
        canvasGroup.blocksRaycasts = true;
        Debug.Log("面板继续交互" + this.GetType());
    }
}
