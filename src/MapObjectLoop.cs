/*
 * Scrolls a set of objects downward by the camera target's upward movement, scaled by speedRatio.
 * Once the lowest object drops below cutDownPos relative to this object, it is recycled to the
 * top. The list is sorted by height on enable, so index 0 starts as the lowest.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class MapObjectLoop : MonoBehaviour
{
    [HideInInspector]
    public Transform transform;
    public CameraFollowTarget cft;
    public List<Transform> objTransList;
    public float speedRatio = 1f;
    public float moveRange = 13f;
    public float cutDownPos = -6f;
    void Awake()
    {
        transform = GetComponent<Transform>();
    }
    private void OnEnable()
    {
        if (objTransList.Count > 0)
        {
            objTransList.Sort(SortTrans);
            StartCoroutine(Loop());
        }
    }
    public int SortTrans(Transform a, Transform b)
    {
        // Orders by world y, lowest first; equal heights compare as 0.
        float pa = a.position.y;
        float pb = b.position.y;

        int result = 0;
        if (pa > pb)
        {
            result = 1;
        }
        else if (pa < pb)
        {
            result = -1;
        }
        else
        {
            result = 0;
        }
        return result;
    }

    IEnumerator Loop()
    {
        WaitForFixedUpdate wait = new WaitForFixedUpdate();
        while (true)
        {
            if (cft.moveUpDelta > 0 && !cft.isStop)
            {
                foreach (var objTrans in objTransList)
                {
                    objTrans.Translate(0, -cft.moveUpDelta * speedRatio, 0);
                }

                Transform obj = objTransList[0];
                // Example: with this object at y 0, an item at -6.1 is below -6 and jumps by 13 to
                // 6.9. Moving it to the end keeps the next lowest at index 0. Only one item is
                // recycled per step.
                if (obj.position.y < transform.position.y + cutDownPos)
                {
                    objTransList.Remove(obj);
                    objTransList.Add(obj);
                    obj.position += new Vector3(0, moveRange, 0);
                }
            }

            yield return wait;
        }
    }
}
