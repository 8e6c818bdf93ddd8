/*
 * Cannon that reads its damage from player data when firing starts. Each interval, it launches a
 * pooled splash projectile along the fire point's right axis with the configured lifetime.
 */
using UnityEngine;

public class SplashCannon : Cannon
{
    protected override void FireStartBefore()
    {
        damage = PlayerInfo.Instance.GetSubCannonDamage(ESUBCANNON.SPLASH);
    }
    protected override void Fire()
    {
        GameObject newObject;
        if (ObjectPoolManager.TryGetNextObject("ProjectileSplash", fireTrans.position, fireTrans.rotation, out newObject))
        {
            Projectile projectile = newObject.GetComponent<Projectile>();

            if (projectile != null)
            {
                projectile.SetTimer(projectileLiveTime);
                projectile.Fire(fireTrans.right);
                projectile.damage = damage;
            }
        }
    }
}
