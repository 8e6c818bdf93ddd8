/*
 * Five-spoke spiral like the Type02 variant, but the turn direction reverses every 10 rings, so
 * the pattern sweeps back and forth over its 50 rings at 0.2-second spacing.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class BossSkillRadialShapeRotateType03 : BossSkillRadialShapeRotate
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
        int reverseCount = 10;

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

            fireTransform.Rotate(0f, 0f, fireIntervalRotateAngle);

            ++count;

            // This flips the serialized field itself, at counts 10, 20, 30, 40 and 50. Five flips
            // per volley leave it negated, so the next volley starts turning the opposite way from
            // this one.
            if (count % reverseCount == 0)
            {
                fireIntervalRotateAngle = -fireIntervalRotateAngle;
            }

            if (count >= maxCount)
            {
                break;
            }
        }

        coolTimeStop = false;

        yield return null;
    }
}
