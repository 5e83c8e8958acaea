using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Stack of open panels; each is made once from Resources UIPanel/name under the Canvas.
/// </summary>
public class UIPanelManager
{
    private static UIPanelManager instance;
    public static UIPanelManager Instance
    {
        get
        {
            if (instance == null)
            {
                instance = new UIPanelManager();
            }
            return instance;
        }
    }

    private Transform m_Canvas;
    private Dictionary<string, BasePanel> m_Panels = new Dictionary<string, BasePanel>();
    private Stack<BasePanel> m_Stack = new Stack<BasePanel>();

    public void PushPanel(string name)
    {
        if (m_Canvas == null)
        {
            // First use, or a new scene whose Canvas replaced the old one and its panels.
            m_Canvas = GameObject.Find("Canvas").transform;
            m_Panels.Clear();
            m_Stack.Clear();
        }
        if (m_Stack.Count > 0)
        {
            m_Stack.Peek().OnPause();
        }
        BasePanel panel;
        if (!m_Panels.TryGetValue(name, out panel))
        {
            GameObject obj = Object.Instantiate(Resources.Load<GameObject>("UIPanel/" + name), m_Canvas);
            obj.name = name;
            panel = obj.GetComponent<BasePanel>();
            m_Panels.Add(name, panel);
        }
        panel.OnEnter();
        m_Stack.Push(panel);
    }

    public void PopPanel()
    {
        if (m_Stack.Count == 0)
        {
            return;
        }
        m_Stack.Pop().OnExit();
        if (m_Stack.Count > 0)
        {
            m_Stack.Peek().OnResume();
        }
    }
}
