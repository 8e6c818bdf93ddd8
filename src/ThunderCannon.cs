/*
 * Lightning contact cannon. Fire does nothing; damage comes from trigger callbacks. An entering
 * enemy is hit once, marked by an impact particle and a line drawn from the cannon to it, and its
 * timer is set to zero. While the enemy stays in contact, physics-step time builds up, and a
 * further strike lands every 1/damageCountPerSec seconds. FireStartBefore sets the damage from
 * player data and the rate to three strikes per second.
 */
using UnityEngine;
using System.Collections.Generic;

public class ThunderCannon : Cannon
{
    float totalTime;
    float intervalTime;
    public GameObject blockCollisionParticleSrc;

    LineRenderer lr;
    float alpha;
    float speed;
    public GameObject lineRendObj;
    public float damageCountPerSec = 0.5f;

    Dictionary<EnemyHealth, float> enemyHealthSet = new Dictionary<EnemyHealth, float>();
    protected override void FireStartBefore()
    {
        damage = PlayerInfo.Instance.GetSubCannonDamage(ESUBCANNON.THUNDER);
        // Replaces the serialized 0.5 each time firing starts. At 3 per second the interval is
        // about 0.333 s, reached on the seventeenth 0.02 s fixed step.
        damageCountPerSec = 3f;
    }
    protected override void Fire()
    {
    }

    void OnTriggerEnter2D(Collider2D col)
    {
        var enemyHealth = col.GetComponentInChildren<EnemyHealth>();
        if (enemyHealth == null)
        {
            enemyHealth = col.GetComponentInParent<EnemyHealth>();
        }
        if (enemyHealth != null)
        {
            enemyHealth.HitMe(damage);

            Particle(enemyHealth.transform.position);

            ThunderEffect(enemyHealth.transform.position);
            if (!enemyHealthSet.ContainsKey(enemyHealth))
            {
                enemyHealthSet.Add(enemyHealth, 0f);
            }
            else
            {
                // Time left from an earlier stay would strike again right after this entry strike.
                enemyHealthSet[enemyHealth] = 0f;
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
        // Recomputed on every stay callback, so a change to damageCountPerSec takes effect on the
        // next physics step.
        intervalTime = 1f / damageCountPerSec;
        var enemyHealth = col.GetComponentInChildren<EnemyHealth>();
        if (enemyHealth == null)
        {
            enemyHealth = col.GetComponentInParent<EnemyHealth>();
        }
        if (enemyHealth != null && enemyHealthSet.ContainsKey(enemyHealth))
        {

            enemyHealthSet[enemyHealth] += Time.fixedDeltaTime;

            if (enemyHealthSet[enemyHealth] >= intervalTime)
            {
                enemyHealthSet[enemyHealth] -= intervalTime;
                enemyHealth.HitMe(damage);

                Particle(enemyHealth.transform.position);

                ThunderEffect(enemyHealth.transform.position);
            }
        }
    }

    /// <summary>
    /// Spawns a line-renderer object at the world origin and sets its two points to the cannon and
    /// the target. The sound plays only when a prefab is assigned, and lr keeps only the most
    /// recent line.
    /// </summary>
    void ThunderEffect(Vector3 targetPos)
    {
        GameObject obj = null;
        if (lineRendObj)
        {
            AudioManager.Instance.PlaySFX("cannon_lightning");
            obj = Instantiate(lineRendObj, Vector3.zero, Quaternion.identity);
        }
        if (obj)
        {
            lr = obj.GetComponent<LineRenderer>();
            if (lr != null)
            {
                lr.sortingLayerID = SortingLayer.NameToID("Particle");
                lr.SetPosition(0, transform.position);
                lr.SetPosition(1, targetPos);
            }
        }
    }
}
