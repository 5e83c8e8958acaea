using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// A shop item showing its commodity: a lock while not owned, and the price or videos watched/needed.
/// </summary>
public class Commcondity : MonoBehaviour
{
    public GameObject m_Lock;
    public Text m_Price;
    public Commodity SetCommodit { get; set; }

    public void isObjectMessage()
    {
        m_Lock.SetActive(!SetCommodit.isGet);
        if (SetCommodit.isGet)
        {
            m_Price.text = string.Empty;
        }
        else
        {
            m_Price.text = SetCommodit.isRV ? SetCommodit.RvNumber + "/" + SetCommodit.Gold : SetCommodit.Gold + "";
        }
    }
}
