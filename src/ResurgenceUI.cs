using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Shown after a death: revive by a rewarded video, or skip to game over.
/// </summary>
public class ResurgenceUI : BasePanel
{
    /// <summary>Rewarded-video form number of the revive.</summary>
    const int ReviveForm = 4;
    public Button m_Revive;
    public Button m_Skip;
    public static Player playerBase;
    bool isRVfinish = false;

    private void Awake()
    {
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
}
