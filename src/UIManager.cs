using System;
using UnityEngine;
using UnityEngine.UI;

public class UIManager : SignInstance<UIManager>
{
    /// <summary>
    /// A click on the button calls back with the button's GameObject.
    /// </summary>
    public void AddCallBack(Button button, Action<GameObject> callBack)
    {
        button.onClick.AddListener(() => callBack(button.gameObject));
    }
}
