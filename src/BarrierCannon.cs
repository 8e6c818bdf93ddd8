/*
 * Periodic area-burst sub cannon. A fire coroutine fills a UI gauge as time builds up, and each
 * completed cycle spawns an explosion object parented to the cannon, hands it the current damage
 * and plays a sound. FireStartBefore sets the damage from player data and a fixed two-second
 * interval before the coroutine starts.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class BarrierCannon : Cannon
{
    public GameObject explosionSrcObj;
    public Image topImage;

    float explosionScale = 1f;

    /// <summary>
    /// Clears the gauge whenever the object is enabled, so a re-enabled cannon starts visually
    /// empty.
    /// </summary>
    void OnEnable()
    {
        topImage.fillAmount = 0f;
    }

    protected override void FireStartBefore()
    {
        damage = PlayerInfo.Instance.GetSubCannonDamage(ESUBCANNON.BARRIER);
        fireIntervalTime = 2f;
    }
    protected override void FireStopAfter()
    {
    }
    protected override IEnumerator FireCoroutine()
    {
        while (true)
        {
            fireTotalTime += Time.deltaTime;
            // The gauge goes from 0 to 1 over the interval; at 1.0 s of a 2 s cycle it is half
            // full.
            topImage.fillAmount = fireTotalTime / fireIntervalTime;
            if (fireTotalTime >= fireIntervalTime)
            {
                // Subtracting keeps the overshoot, so 2.03 s accumulated leaves 0.03 s toward the
                // next burst.
                fireTotalTime -= fireIntervalTime;
                Fire();
            }
            yield return null;
        }
    }

    protected override void Fire()
    {
        if (explosionSrcObj != null)
        {
            var go = Instantiate(explosionSrcObj, transform.position, Quaternion.identity, transform);
            if (go)
            {
                var explosion = go.GetComponent<BarrierExplosion>();
                explosion.damage = damage;
            }

            AudioManager.Instance.PlaySFX("cannon_barrier");
        }
    }
}
