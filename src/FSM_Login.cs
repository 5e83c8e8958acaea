/*
 * On entering the login animator state, queues seven startup steps and runs one per state update
 * in the order they were added. Tables therefore load first, GameManager initialises next, and the
 * main UI panel opens last. It also keeps the app running in the background, logs low-memory
 * warnings and keeps the object across scene loads.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class FSM_Login : StateMachineBehaviour
{
    private Queue<System.Action> m_LoginAction = new Queue<System.Action>();
    public override void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        m_LoginAction.Enqueue(ReadForm);

        m_LoginAction.Enqueue(AddGameManager);

        m_LoginAction.Enqueue(InitSDK);

        m_LoginAction.Enqueue(CreateUIManager);

        m_LoginAction.Enqueue(Prestrain);

        m_LoginAction.Enqueue(InitSound);

        m_LoginAction.Enqueue(CreateMainUI);

        Application.runInBackground = true;

        Application.lowMemory += OnLowMemory;

        // -1 is Unity's never-sleep value, so the screen stays on.
        Screen.sleepTimeout = -1;

        DontDestroyOnLoad(this);
    }

    void AddGameManager()
    {
        GameManager._Inst.Init();
    }
    void InitSound()
    {
        // "1" mutes both music and sound; any other saved value sets both to full volume.
        if (SaveManager._Inst.GetMusic == "1")
        {
            AudioManager.Instance.ChangeMusicVolume(0);
            AudioManager.Instance.ChangeSoundVolume(0);
        }
        else
        {
            AudioManager.Instance.ChangeMusicVolume(1);
            AudioManager.Instance.ChangeSoundVolume(1);
        }
    }

    void InitSDK()
    {

    }

    void ReadForm()
    {
        FormManager.ReadFroms();
    }

    void CreateUIManager()
    {

    }
    void Prestrain()
    {
        AppsFlyer.setAppsFlyerKey("YOUR_APPSFLYER_DEV_KEY");
        AppsFlyer.setAppID("YOUR_APP_ID");
        AppsFlyer.init("YOUR_APPSFLYER_DEV_KEY", "AppsFlyerTrackerCallbacks");
        Debug.Log("Appsflyer初始化完毕");
    }
    void AFGameState()
    {
        AppsFlyer.trackRichEvent("af_Start", new Dictionary<string, string>());
        AppsFlyer.trackRichEvent("af_Login", new Dictionary<string, string>());

    }

    void CreateMainUI()
    {
        UIPanelManager.Instance.PushPanel(UIPanelType.Main.ToString());
    }
    void OnLowMemory()
    {
        Debug.LogError("lc: low memory.");
    }
    public override void OnStateUpdate(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        // Running one step per update spreads startup over several frames; once the queue is
        // empty, updates do nothing. Entering the state again appends another seven steps.
        if (m_LoginAction.Count > 0)
        {
            m_LoginAction.Dequeue()();
        }
    }

    // OnStateExit is called when a transition ends and the state machine finishes evaluating this state
    public override void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        Debug.Log("结束加载的状态");
    }
}
