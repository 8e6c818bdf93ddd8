/*
 * Variant with 12 spokes, 30 degrees apart, that fires three bursts per volley. Each burst is
 * fireCount rings along the same directions, followed by two extra waits. The fire point turns by
 * fireIntervalRotateAngle only between bursts. coolTimeStop holds the base timer for the whole
 * sequence.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class BossSkillRadialShapeRotateType01 : BossSkillRadialShapeRotate
{
    protected override void Awake()
    {
        // Set before base.Awake so that the direction list is built with 12 entries.
        dirCount = 12;
        base.Awake();
    }

    private void OnEnable()
    {
        intervalTime = 5f;
    }

    protected override IEnumerator Fire()
    {
        coolTimeStop = true;

        WaitForSeconds wait = new WaitForSeconds(fireIntervalTime);

        int totalCount = 0;

        while (totalCount < 3)
        {
            for (int i = 0; i < fireCount; ++i)
            {
                foreach (var dir in angleDirList)
                {
                    Vector3 realDir = fireTransform.TransformDirection(dir);

                    GameObject obj = null;

                    if (ObjectPoolManager.TryGetNextObject("EnemyProjectile", fireTransform.position, Quaternion.identity, out obj))
                    {
                        var projectile = obj.GetComponent<Projectile>();
                        projectile.Fire(realDir);
                    }
                }

                yield return wait;
            }

            // The two extra waits make a pause of twice fireIntervalTime. With the defaults each
            // burst spans 3 × 0.4 + 0.8 = 2 s, and the volley about 6 s.
            yield return wait;
            yield return wait;

            fireTransform.Rotate(0f, 0f, fireIntervalRotateAngle);

            totalCount++;
        }

        coolTimeStop = false;

        yield return null;
    }
}
