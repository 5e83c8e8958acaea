using UnityEngine;

/// <summary>
/// A panel on UIPanelManager's stack. By default it shows, hides and blocks input through its CanvasGroup,
/// as MainUI does; panels with their own entrance override these.
/// </summary>
public abstract class BasePanel : MonoBehaviour
{
    public virtual void OnEnter()
    {
        Debug.Log("进入" + GetType());
        GetComponent<CanvasGroup>().alpha = 1;
        GetComponent<CanvasGroup>().blocksRaycasts = true;
    }

    public virtual void OnExit()
    {
        Debug.Log("离开" + GetType());
        GetComponent<CanvasGroup>().alpha = 0;
        GetComponent<CanvasGroup>().blocksRaycasts = false;
    }

    public virtual void OnPause()
    {
        GetComponent<CanvasGroup>().blocksRaycasts = false;
        Debug.Log("面板停止交互" + GetType());
    }

    public virtual void OnResume()
    {
        GetComponent<CanvasGroup>().blocksRaycasts = true;
        Debug.Log("面板继续交互" + GetType());
    }
}
