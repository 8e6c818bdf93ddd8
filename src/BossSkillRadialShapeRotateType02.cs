/*
 * Spiral variant with 5 spokes, 72 degrees apart. It fires one ring every 0.2 seconds and turns
 * the fire point after each ring, for 50 rings. The fixed 0.2-second wait takes the place of
 * fireIntervalTime, and fireCount is not read. The base timer stays paused through the roughly
 * 10-second volley.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class BossSkillRadialShapeRotateType02 : BossSkillRadialShapeRotate
{

    protected override void Awake()
    {
        dirCount = 5;
        base.Awake();
    }

    private void OnEnable()
    {
        intervalTime = 5f;
    }

    protected override IEnumerator Fire()
    {
        coolTimeStop = true;

        WaitForSeconds wait = new WaitForSeconds(0.2f);

        int count = 0;
        int maxCount = 50;
        
        while (true)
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

            // At the default 10 degrees, 50 rings turn the fire point 500 degrees in total, and
            // that orientation carries into the next volley.
            fireTransform.Rotate(0f, 0f, fireIntervalRotateAngle);

            ++count;

            if (count >= maxCount)
            {
                break;
            }
        }

        coolTimeStop = false;

        yield return null;
    }

}
