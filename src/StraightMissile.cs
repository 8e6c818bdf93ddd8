/*
 * Piercing straight shot: velocity is reapplied each physics step, and every enemy whose collider
 * enters the trigger takes damage while the projectile keeps flying. It ends through the base
 * class's timer, collision handling or off-screen check.
 */
using DG.Tweening;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class StraightMissile : Projectile
{
    private CircleCollider2D myCollider;

    protected override void Awake()
    {
        base.Awake();

        myCollider = GetComponentInChildren<CircleCollider2D>();
    }

    protected override void OnEnable()
    {
        base.OnEnable();
        Color temp = spriteRenderer.color;
        temp.a = 1;
        spriteRenderer.color = temp;
    }

    protected override IEnumerator Move()
    {
        WaitForFixedUpdate wait = new WaitForFixedUpdate();
        while (true)
        {
            rigidbody2D.velocity = moveDir * moveSpeedPerSec;
            yield return wait;
        }
    }

    /// <summary>
    /// Overrides the base handler, so a trigger contact neither deactivates the shot nor plays hit
    /// effects.
    /// </summary>
    protected override void OnTriggerEnter2D(Collider2D col)
    {
        var other = col.gameObject.GetComponentInParent<EnemyHealth>();
        if (other)
        {
            other.HitMe(damage);
        }
    }
}
