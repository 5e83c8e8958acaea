/*
 * The first instance to run Awake stores its T component statically; later instances leave it
 * unchanged.
 */
using UnityEngine;

public class SignInstance<T> : MonoBehaviour where T : MonoBehaviour
{
    static private T Instance;
    public static T _Inst
    {
        get
        {
            return Instance;
        }
    }
    public virtual void Awake()
    {
        if (Instance == null)
        {
            Instance = GetComponent<T>();
        }
    }
   
}
