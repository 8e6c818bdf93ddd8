/*
 * Rapid-fire cannon that sends each pooled projectile in one of twelve preset directions around
 * the fire point's right axis. It sets speed, lifetime and damage before launch.
 */
using UnityEngine;
using System.Collections.Generic;

public class DefaultCannon : Cannon
{
    Submarine player;
    List<Vector3> fireErrorRange = new List<Vector3>();
    protected override void Awake()
    {
        base.Awake();
        player = GetComponentInParent<Submarine>();

        // Builds unit vectors at -12, -10, ... +10 degrees in local space; the loop stops before
        // 12, which gives twelve entries.
        for (int i = -12; i < 12; i += 2)
        {
            Vector3 dir = new Vector3(Mathf.Cos(i * Mathf.Deg2Rad), Mathf.Sin(i * Mathf.Deg2Rad), 0f);
            fireErrorRange.Add(dir);
        }
    }

    protected override void Fire()
    {
        GameObject newObject;
        if (ObjectPoolManager.TryGetNextObject("Projectile", fireTrans.position, fireTrans.rotation, out newObject))
        {
            Projectile projectile = newObject.GetComponent<Projectile>();

            if (projectile != null)
            {
                int errorIndex = Random.Range(0, fireErrorRange.Count);
                // TransformDirection turns the local offset into world space, so the spread
                // follows the fire point's rotation.
                Vector3 errorDir = fireTrans.TransformDirection(fireErrorRange[errorIndex]);
                projectile.moveSpeedPerSec = 1.5f;
                projectile.SetTimer(projectileLiveTime);
                projectile.damage = damage;
                projectile.Fire(errorDir);
            }
        }
    }
}
