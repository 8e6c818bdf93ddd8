/*
 * Flame shot that damages enemies on contact and keeps burning them while they stay inside its
 * trigger. Entering hits once and registers the enemy in a dictionary of per-enemy timers.
 * FixedUpdate advances those timers and hits again each interval. Leaving the trigger or becoming
 * inactive drops the enemy. Movement is a relative tween rather than set velocity, and the shot
 * fades out 1.8 s after Move starts.
 */
using DG.Tweening;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class FlameMissile : Projectile
{
    private CircleCollider2D myCollider;
    /// <summary>
    /// Maps each enemy currently inside the trigger to the time, in seconds, accumulated toward its
    /// next burn hit.
    /// </summary>
    private Dictionary<EnemyHealth, float> enemyHealthSet = new Dictionary<EnemyHealth, float>();
    private float damageCountPerSec = 3f; //초당 데미지.
    private float intervalTime = 0;
            

    protected override void Awake()
    {
        base.Awake();
        myCollider = GetComponentInChildren<CircleCollider2D>();
    }

    private List<EnemyHealth> enemyHealthRemoveList = new List<EnemyHealth>();

    protected override void OnEnable()
    {
        damageCountPerSec = 3f;
        // At 3 hits per second the interval is 1/3 ≈ 0.333 s.
        intervalTime = 1f / damageCountPerSec;


        base.OnEnable();
        Color temp = spriteRenderer.color;
        temp.a = 1;
        spriteRenderer.color = temp;
        // Clearing on reuse keeps enemies from a previous flight from being burned by this one.
        enemyHealthSet.Clear();
    }

    protected override IEnumerator Move()
    {
        transform.localScale = new Vector3(0.3f, 0.3f, 0.3f);

        transform.DOMove(moveDir * 2, 1, false).SetRelative(true);
        transform.DOScale(1, 0.4f).SetDelay(0.2f);
        // Waits past the 1 s move tween, then DisableBeforeDirection fades the sprite for 0.3 s
        // and deactivates the shot.
        yield return new WaitForSeconds(1.8f);
        DisableBeforeDirection();
    }

    protected override void OnTriggerEnter2D(Collider2D col)
    {
        if (col.CompareTag("Enemy") || col.CompareTag("EnemyBoss"))
        {
            EnemyHealth other = col.GetComponentInChildren<EnemyHealth>();
            if (other == null)
            {
                other = col.GetComponentInParent<EnemyHealth>();
            }

            if (other != null)
            {
                Particle(transform.position);
                other.HitMe(damage);

                if (enemyHealthSet.ContainsKey(other) == false)
                {
                    // A fresh timer starts at 0, so the first burn tick comes a full interval
                    // after the contact hit; re-entering while still registered keeps the running
                    // timer.
                    enemyHealthSet.Add(other, 0);
                }
            }
        }
    }

    private void OnTriggerExit2D(Collider2D col)
    {

        EnemyHealth other = col.GetComponentInChildren<EnemyHealth>();
        if (other == null)
        {
            other = col.GetComponentInParent<EnemyHealth>();
        }

        if (other != null)
        {
            if (enemyHealthSet.ContainsKey(other))
                enemyHealthSet.Remove(other);
        }
    }

    private void FixedUpdate()
    {
        enemyHealthRemoveList.Clear();
        // Keys are copied because values are written inside the loop, and writing to a Dictionary
        // invalidates an enumerator over its live key collection.
        var enemyKeys = new List<EnemyHealth>(enemyHealthSet.Keys);
        foreach (var key in enemyKeys)
        {
            if (key.gameObject.activeSelf == true)
            {
                float currTime = enemyHealthSet[key];

                currTime += Time.fixedDeltaTime;

                // Subtracting rather than zeroing keeps the remainder: with fixedDeltaTime 0.02
                // the timer reaches 0.34 on the 17th step, hits, and carries about 0.0067 into the
                // next interval.
                if (currTime >= intervalTime)
                {
                    currTime -= intervalTime;
                    Particle(transform.position);
                    key.HitMe(damage);
                }
                enemyHealthSet[key] = currTime;
            }
            else
            {
                enemyHealthRemoveList.Add(key);
            }
        }

        // Inactive enemies are dropped here, so they stop accumulating time and are not burned
        // while disabled.
        foreach (var item in enemyHealthRemoveList)
        {
            if (enemyHealthSet.ContainsKey(item))
            {
                enemyHealthSet.Remove(item);
            }
        }
    }

    private void Particle(Vector3 pos)
    {
        if (blockCollisionParticleSrc != null)
        {
            var particle = Instantiate(blockCollisionParticleSrc, pos, Quaternion.identity);
            if (particle != null)
            {
                particle.transform.right = transform.up;
            }
        }
    }
}
