/*
 * Gives each MonoBehaviour type T one lazily resolved instance: the first read finds one in the
 * scene or creates a GameObject named after T carrying it.
 */
namespace SELNOVIA
{
    using UnityEngine;

    public abstract class MonoSingletions<T>:MonoBehaviour where T:MonoBehaviour
    {
        private static T instance;
        public static T Instance
        {
            get
            {
                if(instance==null)
                {
                    instance = GameObject.FindObjectOfType<T>();
                    if(instance==null)
                    {
                        GameObject obj = new GameObject();
                        instance = obj.AddComponent<T>();
                        obj.name=typeof(T).Name;
                        // Keeps the created object alive across scene loads.
                        DontDestroyOnLoad(obj);
                    }
                }
                return instance;
            }
        }
    }
}
