/*
 * Contact-damage cannon: Fire does nothing, and hits come from trigger callbacks instead. When a
 * collider with an EnemyHealth on itself, a child or a parent enters, the enemy takes one hit, a
 * particle spawns and the enemy is registered in a per-target timer. While the enemy stays in
 * contact, physics-step time builds up and another hit lands every 1/damageCountPerSec seconds.
 */
using UnityEngine;
using System.Collections.Generic;

public class DrillCannon : Cannon
{
    float totalTime;
    float intervalTime;
    public GameObject blockCollisionParticleSrc;

    public float damageCountPerSec = 10f;

    /// <summary>
    /// Holds the accumulated contact time for each target. Entries are added on first entry and
    /// kept, so leftover time carries into later contacts.
    /// </summary>
    Dictionary<EnemyHealth, float> enemyHealthSet = new Dictionary<EnemyHealth, float>();
    protected override void FireStartBefore()
    {
        if (PlayerInfo.Instance)
        {
        }
        fireIntervalTime = 1f;
    }

    protected override void Fire()
    {
    }

    void OnTriggerEnter2D(Collider2D col)
    {
        // Looks for EnemyHealth below the collider first and then above it, so hits land whichever
        // object in the enemy hierarchy holds the collider.
        var enemyHealth = col.GetComponentInChildren<EnemyHealth>();
        if (enemyHealth == null)
        {
            enemyHealth = col.GetComponentInParent<EnemyHealth>();
        }
        if (enemyHealth != null)
        {
            enemyHealth.HitMe(damage);

            Particle(enemyHealth.transform.position);

            if (!enemyHealthSet.ContainsKey(enemyHealth))
            {
                enemyHealthSet.Add(enemyHealth, 0f);
            }
        }
    }

    void Particle(Vector3 pos)
    {
        if (blockCollisionParticleSrc != null)
        {
            var go = Instantiate(blockCollisionParticleSrc, pos, Quaternion.identity);
            if (go != null)
            {
                go.transform.right = transform.up;
            }
        }
    }

    void OnTriggerStay2D(Collider2D col)
    {
        // At the default 10 hits per second the interval is 0.1 s; with a 0.02 s fixed step, a hit
        // lands on every fifth stay callback.
        intervalTime = 1f / damageCountPerSec;
        var enemyHealth = col.GetComponentInChildren<EnemyHealth>();
        if(enemyHealth == null)
        {
            enemyHealth = col.GetComponentInParent<EnemyHealth>();
        }
        // A target that was not registered on entry builds up no time and takes no repeat hits.
        if (enemyHealth != null && enemyHealthSet.ContainsKey(enemyHealth))
        {

            enemyHealthSet[enemyHealth] += Time.fixedDeltaTime;

            if (enemyHealthSet[enemyHealth] >= intervalTime)
            {
                enemyHealthSet[enemyHealth] -= intervalTime;
                enemyHealth.HitMe(damage);

                Particle(enemyHealth.transform.position);
            }
        }
    }
}
