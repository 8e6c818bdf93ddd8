/*
 * Spinning cannon. While it fires, a coroutine turns the transform about Z at rotatePerSec, and
 * every 0.05 s a pooled projectile leaves along the fire point's current right axis at speed 3, so
 * the shots trace a spiral.
 */
using UnityEngine;
using System.Collections;

public class RotateCannon : Cannon
{
    public float rotatePerSec = 90f;
    protected override void FireStartBefore()
    {
        damage = PlayerInfo.Instance.GetSubCannonDamage(ESUBCANNON.ROTATE);
        // At 0.05 s per shot and 90 degrees per second, consecutive shots are about 4.5 degrees
        // apart.
        fireIntervalTime = 0.05f;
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
            // The rotation is relative and frame-time scaled, so stopping leaves the cannon at
            // whatever angle it reached.
            transform.Rotate(0f, 0f, rotatePerSec * Time.deltaTime);
            yield return null;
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
                projectile.moveSpeedPerSec = 3f;
                projectile.SetTimer(projectileLiveTime);
                projectile.damage = damage;
                projectile.Fire(fireTrans.right);
            }
        }
    }
}
