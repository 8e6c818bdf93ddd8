/*
 * Rotating beam cannon. While it fires, a coroutine advances an angle at rotatePerSec, and
 * LateUpdate applies that angle as the world Z rotation each frame. Fire does nothing: damage
 * comes from trigger callbacks, which hit a target once on entry and then at damageCountPerSec
 * while it stays in contact. Each hit spawns a particle and plays a sound. FireStartBefore reads
 * the damage from player data.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;

public class LaserCannon : Cannon
{
    public Image topImage;

    float nowAngle;
    float totalTime;
    float intervalTime;
    public GameObject blockCollisionParticleSrc;
    public float rotatePerSec = 90f;

    public float damageCountPerSec = 10f;

    Dictionary<EnemyHealth, float> enemyHealthSet = new Dictionary<EnemyHealth, float>();

    protected override void FireStartBefore()
    {
        damage = PlayerInfo.Instance.GetSubCannonDamage(ESUBCANNON.LASER);
        // Started after the base class's StopAllCoroutines, so the rotation survives FireStart;
        // FireStopAfter stops it by name.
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
            // Wraps the angle into 0 to 360, so 359 plus 3 becomes 2.
            if (nowAngle >= 360f)
            {
                nowAngle -= 360f;
            }
            yield return null;
        }
    }

    /// <summary>
    /// Runs whether or not the cannon is firing, so after a stop the cannon keeps its last angle
    /// instead of snapping back.
    /// </summary>
    void LateUpdate()
    {
        transform.rotation = Quaternion.Euler(0f, 0f, nowAngle);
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

            AudioManager.Instance.PlaySFX("enemy_hit");
            // Registers the target on its first entry only. A repeat entry still deals the
            // immediate hit but keeps the time already accumulated.
            if (!enemyHealthSet.ContainsKey(enemyHealth))
            {
                enemyHealthSet.Add(enemyHealth, 0f);
            }
        }
    }

    void OnTriggerStay2D(Collider2D col)
    {
        intervalTime = 1f / damageCountPerSec;
        var enemyHealth = col.GetComponentInChildren<EnemyHealth>();
        if (enemyHealth == null)
        {
            enemyHealth = col.GetComponentInParent<EnemyHealth>();
        }
        if (enemyHealth != null && enemyHealthSet.ContainsKey(enemyHealth))
        {

            // OnTriggerStay2D runs once per physics step, so the fixed step is added. With 10 hits
            // per second, a hit lands whenever 0.1 s has built up.
            enemyHealthSet[enemyHealth] += Time.fixedDeltaTime;

            if (enemyHealthSet[enemyHealth] >= intervalTime)
            {
                enemyHealthSet[enemyHealth] -= intervalTime;
                enemyHealth.HitMe(damage);

                Particle(enemyHealth.transform.position);
                AudioManager.Instance.PlaySFX("enemy_hit");
            }
        }
    }

    void Particle(Vector3 pos)
    {
        if (blockCollisionParticleSrc != null)
        {
            var go = Instantiate(blockCollisionParticleSrc, pos, Quaternion.identity);
            if(go != null)
            {
                // Turns the particle so that its right axis matches the cannon's current up
                // direction.
                go.transform.right = transform.up;
            }
        }
    }
}
