/*
 * Indexes every EZObjectPool found under this object by its PoolName, so other code can take
 * pooled objects by string key through the static helpers.
 */
using UnityEngine;
using System.Collections.Generic;

using EZObjectPools;

public class ObjectPoolManager : MonoBehaviour
{
    static ObjectPoolManager sInstance = null;

    // 키: 풀 이름, 값: 해당 오브젝트 풀
    public Dictionary<string, EZObjectPool> objectPoolTable;

    public static ObjectPoolManager Instance
    {
        get
        {
            return sInstance;
        }

        // The setter is empty, so only Awake assigns the instance. The static helpers need Awake
        // to have run first.
        private set { }
    }

    public static bool ContainsKeyTable(string name)
    {
        return Instance.objectPoolTable.ContainsKey(name);
    }

    public static bool TryGetNextObject(string name, Vector3 pos, Quaternion rot, out GameObject obj)
    {
        if (ContainsKeyTable(name))
        {
            return Instance.objectPoolTable[name].TryGetNextObject(pos, rot, out obj);
        }
        // An unknown name gives false and a null object without touching any pool.
        obj = null;
        return false;
    }

    void Awake()
    {
        sInstance = this;

        objectPoolTable = new Dictionary<string, EZObjectPool>();
        EZObjectPool[] pools = GetComponentsInChildren<EZObjectPool>();
        for (int i = 0; i < pools.Length; i++)
        {
            // When a PoolName repeats, the first pool found keeps the key and the later one is
            // only logged.
            if (!objectPoolTable.ContainsKey(pools[i].PoolName))
            {
                objectPoolTable.Add(pools[i].PoolName, pools[i]);
            }
            else
            {
                Debug.LogError("Pool key값 중복있음");
            }
        }
    }

    public void AllDisable()
    {
        foreach (var item in objectPoolTable)
        {
            item.Value.AllInActive();
        }
    }
}
