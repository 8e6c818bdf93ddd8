/*
 * Cannon that, each interval, takes an object from the ProjectileV pool and launches it along the
 * fire point's right axis at speed 3. The shot carries the configured lifetime and this cannon's
 * own damage field, which is not read from player data here.
 */
using UnityEngine;

public class VCannon : Cannon
{
    protected override void Fire()
    {
        GameObject newObject;
        if (ObjectPoolManager.TryGetNextObject("ProjectileV", fireTrans.position, fireTrans.rotation, out newObject))
        {
            Projectile projectile = newObject.GetComponent<Projectile>();

            if (projectile != null)
            {
                projectile.moveSpeedPerSec = 3f;
                projectile.SetTimer(projectileLiveTime);
                projectile.damage = damage;
                projectile.Fire(fireTrans.right);
            }
        }
    }
}
