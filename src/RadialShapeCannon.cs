/*
 * Cannon that fires once a second: each shot launches a pooled straight projectile along the fire
 * point's right axis at speed 4 with a two-second lifetime. On enable it rebuilds a list of three
 * direction vectors.
 */
using UnityEngine;
using System.Collections.Generic;

public class RadialShapeCannon : Cannon
{
    List<Vector2> angleList = new List<Vector2>();
    public GameObject chargingEffect;

    void OnEnable()
    {
        // Clearing first keeps repeated enables from appending duplicate entries.
        angleList.Clear();
        int bulletCount = 3;
        // With three bullets the step is 120, so the arguments passed to Cos and Sin are -90, -210
        // and -330.
        float anglePer = 360f / bulletCount;

        for (int i = 0; i < bulletCount; i++)
        {
            Vector2 angle = new Vector2(Mathf.Cos(-i * anglePer - 90f), Mathf.Sin(-i * anglePer - 90f));
            angleList.Add(angle);
        }
    }
    protected override void FireStartBefore()
    {
        if (PlayerInfo.Instance)
        {
        }
        // Forces the interval to one second each time firing starts, replacing the Inspector
        // value.
        fireIntervalTime = 1f;
    }

    protected override void Fire()
    {
        GameObject newObject;
        if (ObjectPoolManager.TryGetNextObject("ProjectileStraight", fireTrans.position, fireTrans.rotation, out newObject))
        {
            Projectile projectile = newObject.GetComponent<Projectile>();

            if (projectile != null)
            {
                projectile.moveSpeedPerSec = 4f;
                projectile.SetTimer(2f);
                projectile.Fire(fireTrans.right);
            }
        }
    }
}
