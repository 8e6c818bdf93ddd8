/*
 * Rotating cannon in which firing only drives rotation. FireStartBefore starts a coroutine that
 * advances an angle at rotatePerSec, LateUpdate applies that angle as the world Z rotation every
 * frame, and FireStopAfter stops the coroutine. Fire does nothing.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class ShieldCannon : Cannon
{
    public GameObject coreSrc;
    public GameObject subSrc;

    float nowAngle;
    public float rotatePerSec = 90f;

    List<GameObject> shieldCoreList = new List<GameObject>();

    int spawnCount = 2;

    protected override void FireStartBefore()
    {
        StartCoroutine("SelfRotate");
    }

    protected override void FireStopAfter()
    {
        StopCoroutine("SelfRotate");
    }

    IEnumerator SelfRotate()
    {
        while (true)
        {
            nowAngle += Time.deltaTime * rotatePerSec;
            // Keeps the angle within 0 to 360 as it accumulates.
            if (nowAngle >= 360f)
            {
                nowAngle -= 360f;
            }
            yield return null;
        }
    }

    void LateUpdate()
    {
        transform.rotation = Quaternion.Euler(0f, 0f, nowAngle);
    }

    protected override void Fire()
    {

    }
}
