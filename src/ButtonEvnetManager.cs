/*
 * Holds a scene-wide static reference to itself. At start, it wires a logging handler into
 * ActionTest and EventAct and attaches ButtonEventTest to each listed button, whose pointer
 * entries then call ActionTest with the button's name.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

using UnityEngine.UI;
using SELNOVIA;

public class ButtonEvnetManager : MonoBehaviour
{
    public List<Button> mBtnList;
    public Action<string> ActionTest;
    public event Action<string> EventAct;
    
    public static ButtonEvnetManager Instance
    {
        get
        {
            return mInstance;
        }
        private set
        {
            
        }
    }
    private static ButtonEvnetManager mInstance;
    private void Awake()
    {
        mInstance = this;
    }
    private void Start()
    {
        // Plain assignment replaces any handler already stored in the public delegate.
        ActionTest = Method;
        EventAct += Method1;
        if (mBtnList != null)
        {
            foreach (var item in mBtnList)
            {
              item.gameObject.AddComponent<ButtonEventTest>();
            }
        }
    }
    private void Method(string str)
    {
        Debug.Log("Method");
        Debug.Log($"按钮{str}的操作");
    }
    private void Method1(string str)
    {
        Debug.Log("Method");
        Debug.Log($"按钮{str}的操作");
    }

}
