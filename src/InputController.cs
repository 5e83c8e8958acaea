/*
 * Turns presses and drags on the left and right control buttons into a steering direction and,
 * while play is active, calls the matching turn callback every physics step. Init renames the
 * button objects so the name under the pointer decides the side. The GameManager state
 * subscription made in Awake turns the calls on for Play and off for GameOver and Account. Nothing
 * is called until both m_LeftCallBake and m_RightCallBake are assigned.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class InputController : MonoBehaviour, IDragHandler, IPointerUpHandler, IPointerDownHandler, IEndDragHandler
{
    public static InputController Instance;

    private PlayerDirection m_InputState;
    public PlayerDirection m_GetInputState
    {
        get
        {
            return m_InputState;
        }
    }
    [Header("左控制按钮")]
    public Image m_LeftButton;
    [Header("右控制按钮")]
    public Image m_RightButton;
    private bool isTrue = false;

    public System.Action m_LeftCallBake;
    public System.Action m_RightCallBake;
    public void Awake()
    {
        Instance = this;
        SignInstance<GameManager>._Inst.Actions += GameStateInput;

    }
    // Use this for initialization
    public void Start()
    {
        // Init turns the calls on straight away, before any Play state arrives.
        Init();
        m_InputState = PlayerDirection.None;
    }

    public void GameStateInput(GameState state)
    {
        switch (state)
        {
            case GameState.Play:
                isTrue = true;
                break;
            case GameState.GameOver:
                isTrue = false;
                break;
            case GameState.Account:
                isTrue = false;
                break;
            default:
                break;
        }
    }

    public void FixedUpdate()
    {
        if (isTrue)
        {
            StateRotion();
        }
    }
    /// <summary>
    /// 状态的改变
    /// </summary>
    public void StateRotion()
    {
        if (m_LeftCallBake == null||m_RightCallBake==null)
            return;
        switch (m_InputState)
        {
            case PlayerDirection.Left:
                m_LeftCallBake();
                break;
            case PlayerDirection.Right:
                m_RightCallBake();
                break;
            case PlayerDirection.None:
                break;
            default:
                break;
        }
    }

    /// <summary>
    /// 人物控制器的初始
    /// </summary>
    public void Init()
    {
        m_LeftButton.gameObject.name = ConfigManager.LeftContoller;
        m_RightButton.gameObject.name = ConfigManager.RightContoller;
        isTrue = true;
    }
    /// <summary>
    /// 左转
    /// </summary>
    public void LeftCon()
    {
        m_InputState = PlayerDirection.Left;
    }
    /// <summary>
    /// 右转
    /// </summary>
    public void RightCon()
    {
        m_InputState = PlayerDirection.Right;
    }

    public void OnPointerUp(PointerEventData eventData)
    {
        m_InputState = PlayerDirection.None;
        // Releasing the pointer also resets the Player's shared static steering values.
        Player.isForword = true;
        Player.value =1;
        Player.Leftvalue = 1;
    }

    public void OnDrag(PointerEventData eventData)
    {
        if (m_LeftCallBake == null || m_RightCallBake == null)
            return;
        // Errors from reading the name under the pointer, such as when it is over no object, are
        // caught and logged.
        try
        {
            isLeftRight(eventData.pointerEnter.name);
        }
        catch (System.Exception)
        {
            Debug.LogError("错误");
        }
    }

    public void OnPointerDown(PointerEventData eventData)
    {                
        isLeftRight(eventData.pointerEnter.name);
    }

    public void isLeftRight(string names)
    {
        // Any name other than "LeftC" counts as right, so dragging off the left button onto
        // another object turns right.
        if (names == ConfigManager.LeftContoller)
        {
            LeftCon();
        }
        else
        {
            RightCon();
        }
        // Any steering input switches off the combat teaching flag.
        CombatUI.m_IsPlayTeaching = false;
    }

    public void OnEndDrag(PointerEventData eventData)
    {
        // Ending a drag stops steering but, unlike OnPointerUp, leaves the Player statics
        // unchanged.
        m_InputState = PlayerDirection.None;
    }
}
