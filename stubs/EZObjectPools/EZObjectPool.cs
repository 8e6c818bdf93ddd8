// Stand-in for EZ Object Pools' EZObjectPool: PoolSize copies of Template, made inactive under the pool when it
// wakes; TryGetNextObject places and activates a free one.
using System.Collections.Generic;
using UnityEngine;

namespace EZObjectPools
{
    public class EZObjectPool : MonoBehaviour
    {
        public string PoolName;
        public GameObject Template;
        public int PoolSize;

        readonly List<GameObject> objects = new List<GameObject>();

        void Awake()
        {
            for (int i = 0; i < PoolSize; i++)
            {
                GameObject obj = Instantiate(Template, transform.position, Quaternion.identity, transform);
                obj.SetActive(false);
                objects.Add(obj);
            }
        }

        public bool TryGetNextObject(Vector3 pos, Quaternion rot, out GameObject obj)
        {
            foreach (GameObject o in objects)
            {
                if (o && !o.activeSelf)
                {
                    o.transform.position = pos;
                    o.transform.rotation = rot;
                    o.SetActive(true);
                    obj = o;
                    return true;
                }
            }
            obj = null;
            return false;
        }

        public void AllInActive()
        {
            foreach (GameObject o in objects)
                if (o) o.SetActive(false);
        }
    }
}
