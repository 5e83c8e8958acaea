using System;
using System.Collections.Generic;
using Module;
using UnityEngine;
using Object = UnityEngine.Object;

/// <summary>
/// Keeps deactivated copies of prefabs for reuse.
/// </summary>
public class PoolManager
{
    private static PoolManager instance;
    public static PoolManager InstanceGet
    {
        get
        {
            if (instance == null)
            {
                instance = new PoolManager();
            }
            return instance;
        }
    }

    private Dictionary<GameObject, GameObject> m_PrefabOf = new Dictionary<GameObject, GameObject>();
    private List<GameObject> m_Pool = new List<GameObject>();

    /// <summary>
    /// A pooled copy of the prefab, activated under parent, or else a new copy passed to init.
    /// </summary>
    public GameObject getPrefabFromCachePool(GameObject prefab, Transform parent, PoolType type = PoolType.GameObject, Action<GameObject> init = null)
    {
        m_Pool.RemoveAll(o => o == null);
        GameObject obj = m_Pool.Find(o => m_PrefabOf[o] == prefab);
        if (obj != null)
        {
            m_Pool.Remove(obj);
            obj.transform.SetParent(parent);
            obj.SetActive(true);
            return obj;
        }
        obj = Object.Instantiate(prefab, parent);
        m_PrefabOf.Add(obj, prefab);
        init?.Invoke(obj);
        return obj;
    }

    /// <summary>
    /// Deactivates obj and, when it came from the pool, keeps it where it is for reuse.
    /// </summary>
    public void putPool(GameObject obj)
    {
        obj.SetActive(false);
        if (m_PrefabOf.ContainsKey(obj) && !m_Pool.Contains(obj))
        {
            m_Pool.Add(obj);
        }
    }
}
