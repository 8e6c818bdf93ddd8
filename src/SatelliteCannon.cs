/*
 * Orbiting cannon. While it fires, a coroutine advances an angle at rotatePerSec and LateUpdate
 * writes it as the world Z rotation each frame. Each interval, a pooled projectile leaves along
 * the fire point's right axis at speed 3, with the configured lifetime and damage from player
 * data.
 */
using UnityEngine;
using System.Collections;

public class SatelliteCannon : Cannon
{
    float nowAngle;
    public float rotatePerSec = 90f;

    protected override void FireStartBefore()
    {
        damage = PlayerInfo.Instance.GetSubCannonDamage(ESUBCANNON.SATELLITE);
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
            // Wraps the angle into 0 to 360; for example, 358 plus 4 becomes 2.
            if (nowAngle >= 360f)
            {
                nowAngle -= 360f;
            }
            yield return null;
        }
    }

    void LateUpdate()
    {
        // Assigns the world rotation, so the cannon's facing depends only on nowAngle and not on
        // how its parent is turned.
        transform.rotation = Quaternion.Euler(0f, 0f, nowAngle);
    }

    protected override void Fire()
    {
        GameObject newObject;
        if (ObjectPoolManager.TryGetNextObject("Projectile", fireTrans.position, fireTrans.rotation, out newObject))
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
