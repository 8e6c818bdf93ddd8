/*
 * Flame cannon that takes pooled flame missiles and launches each one toward one of twelve preset
 * directions, from -12 to +10 degrees around the fire point's right axis. This class sets no
 * speed, lifetime or damage on the missile.
 */
using System.Collections.Generic;
using UnityEngine;

public class FlameThrowerCannon : Cannon
{
    private List<Vector3> fireErrorRange = new List<Vector3>();
    protected override void Awake()
    {
        base.Awake();

        for (int i = -12; i < 12; i += 2)
        {
            Vector3 dir = new Vector3(Mathf.Cos(i * Mathf.Deg2Rad), Mathf.Sin(i * Mathf.Deg2Rad), 0f);
            fireErrorRange.Add(dir);
        }
    }
    protected override void Fire()
    {
        GameObject newObject;
        if (ObjectPoolManager.TryGetNextObject("ProjectileFlame", fireTrans.position, fireTrans.rotation, out newObject))
        {
            FlameMissile targetMissile = newObject.GetComponent<FlameMissile>();

            if (targetMissile != null)
            {
                // Random.Range with integer arguments excludes the upper bound, so every index is
                // valid.
                int errorIndex = Random.Range(0, fireErrorRange.Count);
                Vector3 errorDir = fireTrans.TransformDirection(fireErrorRange[errorIndex]);

                targetMissile.Fire(errorDir);
            }
        }
    }
}
