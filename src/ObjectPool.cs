using System;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class PoolInfo
{
    public string key;
    public GameObject prefab;
    public int count;
}

/// <summary>
/// One pool per key, each filled from its prefab when the pool wakes. Pop hands back an inactive
/// object (a new copy when the pool is empty); the caller places it and activates it. Push
/// deactivates the object and keeps it under its key, once.
/// </summary>
public class ObjectPool : Singleton<ObjectPool>
{
    public PoolInfo[] poolInfo;
    Dictionary<string, GameObject> prefabs = new Dictionary<string, GameObject>();
    Dictionary<string, Queue<GameObject>> pools = new Dictionary<string, Queue<GameObject>>();

    void Awake()
    {
        foreach (PoolInfo info in poolInfo)
        {
            prefabs[info.key] = info.prefab;
            for (int i = 0; i < info.count; i++)
            {
                PushToPool(info.key, Instantiate(info.prefab, transform));
            }
        }
    }

    public GameObject PopFromPool(string key)
    {
        return PopFromPool(key, null);
    }

    public GameObject PopFromPool(string key, Transform parent)
    {
        GameObject obj;
        if (pools.ContainsKey(key) && pools[key].Count > 0)
        {
            obj = pools[key].Dequeue();
        }
        else
        {
            obj = Instantiate(prefabs[key]);
            obj.SetActive(false);
        }
        obj.transform.SetParent(parent);
        return obj;
    }

    public void PushToPool(string key, GameObject obj)
    {
        PushToPool(key, obj, transform);
    }

    public void PushToPool(string key, GameObject obj, Transform parent)
    {
        if (!pools.ContainsKey(key))
        {
            pools[key] = new Queue<GameObject>();
        }
        obj.SetActive(false);
        obj.transform.SetParent(parent);
        // An object that pushes itself from OnDisable is already queued by SetActive(false).
        if (!pools[key].Contains(obj))
        {
            pools[key].Enqueue(obj);
        }
    }
}
