using UnityEngine;

/// <summary>
/// A panel on UIPanelManager's stack.
/// </summary>
public abstract class BasePanel : MonoBehaviour
{
    public virtual void OnEnter()
    {
    }

    public virtual void OnExit()
    {
    }

    public virtual void OnPause()
    {
    }

    public virtual void OnResume()
    {
    }
}
