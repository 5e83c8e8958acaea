using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Settings over Main: Music switches the sound on and off (kept by SaveManager), Close goes back.
/// </summary>
public class SettingUI : BasePanel
{
    public Button m_Music;
    public Button m_Close;

    private void Awake()
    {
        m_Music.onClick.AddListener(Music);
        m_Close.onClick.AddListener(Close);
    }

    void Music()
    {
        // "1" is off, "2" on; the volumes follow as FSM_Login.InitSound sets them.
        bool on = SignInstance<SaveManager>._Inst.GetMusic == "1";
        SignInstance<SaveManager>._Inst.GetMusic = on ? "2" : "1";
        AudioManager.Instance.ChangeMusicVolume(on ? 1 : 0);
        AudioManager.Instance.ChangeSoundVolume(on ? 1 : 0);
        Debug.Log(on ? "Sound on" : "Sound off");
    }

    void Close()
    {
        UIPanelManager.Instance.PopPanel();
    }
}
