/*
 * Straight-shot cannon. It reads its damage from player data when firing starts and, once per
 * interval, launches a pooled projectile along the fire point's right axis at speed 1.5 with the
 * configured lifetime.
 */
using UnityEngine;

public class NormalCannon : Cannon
{
    protected override void FireStartBefore()
    {
        // Fetched on every FireStart, so the damage follows changes made to player data between
        // firing sessions.
        damage = PlayerInfo.Instance.GetSubCannonDamage(ESUBCANNON.NORMAL);
        if (PlayerInfo.Instance)
        {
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
                projectile.moveSpeedPerSec = 1.5f;
                projectile.SetTimer(projectileLiveTime);
                projectile.damage = damage;
                projectile.Fire(fireTrans.right);
            }
        }
    }
}
