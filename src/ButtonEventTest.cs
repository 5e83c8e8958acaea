/*
 * Logs pointer enter and exit on its GameObject and, on enter, passes the object's name to the
 * manager's ActionTest delegate.
 */
using SELNOVIA;
using UnityEngine;
using UnityEngine.EventSystems;
public class ButtonEventTest : MonoBehaviour,IPointerEnterHandler,IPointerExitHandler
{
    private GameObject obj ;
    private ButtonEvnetManager mButtonManager;
    // Start is called before the first frame update
    void Start()
    {
        obj = this.gameObject;
        mButtonManager = ButtonEvnetManager.Instance;
    }
     
    
  public void OnPointerExit(PointerEventData eventData)
    {
      Debug.Log("鼠标点击" + obj.name);
    }
     void IPointerEnterHandler.OnPointerEnter(PointerEventData eventData)
    {                   
        Debug.Log("鼠标进入" + obj.name);
      // ActionTest stays null until the manager's Start assigns it, so early pointer entries only
      // log.
      if (mButtonManager.ActionTest!=null)
      {
        mButtonManager.ActionTest(gameObject.name);
      }     
    } 
}
