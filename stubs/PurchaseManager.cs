// Stand-in for the store billing service: the store is never reachable, so nothing is bought or restored
// and the game stays unpaid.
using UnityEngine;

public class PurchaseManager : MonoBehaviour
{
    public static bool isNoAds;

    public void OnPurchaseClicked(string id)
    {
        Debug.Log("PurchaseManager: store not reachable, " + id + " not bought");
    }

    public void OnRestore()
    {
        Debug.Log("PurchaseManager: store not reachable, nothing restored");
    }
}
