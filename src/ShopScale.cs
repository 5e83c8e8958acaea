using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The Shop panel's item list: one item per commodity, and the buttons that fit the selected one.
/// </summary>
public class ShopScale : MonoBehaviour
{
    public Transform m_Content;
    public GameObject m_Item;
    public GameObject m_SelectComm;

    public void Starts()
    {
        foreach (Commodity commodity in SignInstance<JsonTest>._Inst.GetCommdity.commodity)
        {
            GameObject item = Instantiate(m_Item, m_Content);
            item.SetActive(true);
            item.name = "Item" + commodity.ID;
            item.GetComponent<Image>().sprite = Resources.Load<GameObject>("Prefab/CarPrefab/" + commodity.ID).GetComponent<SpriteRenderer>().sprite;
            Commcondity comm = item.GetComponent<Commcondity>();
            comm.SetCommodit = commodity;
            comm.isObjectMessage();
            item.GetComponent<Button>().onClick.AddListener(() => isSelectState(comm));
        }
    }

    public void Init()
    {
        isSelectState(m_Content.Find("Item" + SignInstance<SaveManager>._Inst.GetSkinID).GetComponent<Commcondity>());
    }

    public void isSelectState(Commcondity item)
    {
        m_SelectComm = item.gameObject;
        Commodity c = item.SetCommodit;
        // Refreshes the price too, since ShopUI counts watched videos on the list object.
        item.isObjectMessage();
        ShopUI.Instance.m_use.gameObject.SetActive(c.isGet);
        ShopUI.Instance.m_Purchase.gameObject.SetActive(!c.isGet && !c.isRV);
        ShopUI.Instance.m_RVPurchase.gameObject.SetActive(!c.isGet && c.isRV);
    }
}
