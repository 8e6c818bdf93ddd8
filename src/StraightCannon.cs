/*
 * Charged-shot cannon. Its fire loop fills a UI gauge as time builds up, and each 1.8 s cycle
 * launches a pooled straight missile along the fire point's right axis at speed 4, with a
 * two-second lifetime and damage from player data.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;

public class StraightCannon : Cannon
{
    public Image topImage;
    public GameObject chargingEffect;
    protected override void FireStartBefore()
    {
        damage = PlayerInfo.Instance.GetSubCannonDamage(ESUBCANNON.STRAIGHT);
        fireIntervalTime = 1.8f;
    }
    protected override IEnumerator FireCoroutine()
    {
        while (true)
        {
            fireTotalTime += Time.deltaTime;
            // Image clamps fillAmount to the range 0 to 1, so on the frame the cycle completes the
            // gauge shows full.
            topImage.fillAmount = fireTotalTime / fireIntervalTime;
            if (fireTotalTime >= fireIntervalTime)
            {
                // Leftover time carries over: firing at 1.85 s restarts the gauge at 0.05/1.8,
                // about 3 percent.
                fireTotalTime -= fireIntervalTime;
                Fire();
            }
            yield return null;
        }
    }
    protected override void Fire()
    {
        GameObject newObject;
        if (ObjectPoolManager.TryGetNextObject("ProjectileStraight", fireTrans.position, fireTrans.rotation, out newObject))
        {
            StraightMissile projectile = newObject.GetComponent<StraightMissile>();

            if (projectile != null)
            {
                projectile.moveSpeedPerSec = 4f;
                projectile.SetTimer(2f);
                projectile.Fire(fireTrans.right);
                projectile.damage = damage;
            }
        }
    }
}
