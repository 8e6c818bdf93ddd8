/*
 * Fires rings of pooled enemy projectiles evenly spaced around a fire point, and turns the fire
 * point between rings so each ring is offset from the last. Awake builds one unit direction per
 * spoke. SkillCoroutine adds up frame time and, once intervalTime is reached, starts Fire as a
 * separate coroutine. Fire raises coolTimeStop for the whole volley, so the timer neither advances
 * nor starts an overlapping volley until the flag is cleared. The subclasses reuse the direction
 * list and the flag and replace only Fire.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class BossSkillRadialShapeRotate : BossSkill
{
    protected bool coolTimeStop = false;
    public int dirCount = 8;
    public int fireCount = 3;
    public float fireIntervalTime = 0.4f;
    public float fireIntervalRotateAngle = 10f;
    protected List<Vector3> angleDirList = new List<Vector3>();

    protected override void Awake()
    {
        base.Awake();

        // With the default 8 spokes the step is 45 degrees, giving directions at 0, 45, 90 … 315
        // degrees in the XY plane.
        float angleStep = 360f / dirCount;

        angleDirList.Clear();
        for (int i = 0; i < dirCount; i++)
        {
            Vector3 dir = new Vector3(Mathf.Cos(angleStep * i * Mathf.Deg2Rad), Mathf.Sin(angleStep * i * Mathf.Deg2Rad), 0);
            angleDirList.Add(dir);
        }
    }

    private void OnEnable()
    {
        // Each enable sets the wait between volleys to 5 seconds.
        intervalTime = 5f;
    }

    protected override void BossSkillStartBefore()
    {
        // A volley cut off when the boss was deactivated never cleared the flag.
        coolTimeStop = false;
    }

    protected override void BossSkillStopBefore()
    {
        // The running volley stops with the skill.
        StopAllCoroutines();
    }

    protected override IEnumerator SkillCoroutine()
    {
        while (true)
        {
            if (coolTimeStop)
            {
                yield return null;
                continue;
            }

            totalTime += Time.deltaTime;

            // totalTime is zeroed rather than reduced, so any overshoot is dropped. Because the
            // flag pauses accumulation, the 5 seconds count from the end of the previous volley.
            if (totalTime >= intervalTime)
            {
                totalTime = 0f;
                StartCoroutine(Fire());
            }

            yield return null;
        }
    }

    protected virtual IEnumerator Fire()
    {
        coolTimeStop = true;

        WaitForSeconds wait = new WaitForSeconds(fireIntervalTime);

        for (int i = 0; i < fireCount; ++i)
        {
            foreach (var dir in angleDirList)
            {
                // Directions are rotated by the fire transform's current orientation, so the
                // Rotate calls below turn the whole ring.
                Vector3 realDir = fireTransform.TransformDirection(dir);

                GameObject obj = null;
                                
                // If the pool gives nothing, that spoke is skipped for this ring.
                if (ObjectPoolManager.TryGetNextObject("EnemyProjectile", fireTransform.position, Quaternion.identity, out obj))
                {
                    var projectile = obj.GetComponent<Projectile>();
                    projectile.Fire(realDir);
                }
            }

            // With 3 rings at 10 degrees, the rings sit at +0, +10 and +20 degrees, and the
            // transform carries the full 30-degree turn into the next volley.
            fireTransform.Rotate(0f, 0f, fireIntervalRotateAngle);

            yield return wait;
        }

        coolTimeStop = false;

        yield return null;
    }
}
