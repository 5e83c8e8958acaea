/*
 * Singleton that drives the top-level Animator. ChangeStates notifies stateEvent subscribers,
 * stores the state and writes it to the "StateType" integer parameter that selects the animator
 * state. It also forwards purchase and restore requests to the PurchaseManager on the same object.
 */
using UnityEngine;

public class GameMain : SignInstance<GameMain>
{
    public delegate void ChangeStateEvent(GameStateType state);//状态的选择回掉

    public static event ChangeStateEvent stateEvent;//状态的选择事件

    private Animator m_Animator;//状态机对象
    private GameStateType m_StateType;//游戏选择的状态类型
    void Start()
    {
    }

    public override void Awake()
    {
        m_Animator = GetComponent<Animator>();
        base.Awake();
    }

    public GameStateType GetStateType
    {
        get
        {
            return m_StateType;
        }
    }

    public SystemLanguage CurLanguage
    {
        get
        {
            return Application.systemLanguage;
        }
    }

    /// <summary>
    /// 改变状态
    /// </summary>
    /// <param name="state"></param>
    public void ChangeStates(GameStateType state)
    {
        // Subscribers run before m_StateType is updated, so GetStateType still returns the
        // previous state inside them.
        OnChangeStateCallBake(state);
        m_StateType = state;
        m_Animator.SetInteger("StateType", (int)m_StateType);
    }

    private void OnChangeStateCallBake(GameStateType state)
    {
        stateEvent?.Invoke(state);
    }

    public void PuchShop(string id)
    {
        transform.GetComponent<PurchaseManager>().OnPurchaseClicked(id);
    }
    public void Restor()
    {
        transform.GetComponent<PurchaseManager>().OnRestore();
    }
}
