/*
 * Homing shot whose trigger first acts as a search radius. The first enemy or boss entering it
 * becomes the target, and the search trigger is switched off. After that, enemy contacts go
 * through the base Projectile handling. Each physics step the heading is eased toward the target
 * and velocity is reapplied. An inactive target restores the search radius and trigger.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class GuideMissile : Projectile
{
    public Transform target;
    private CircleCollider2D myCollider;

    public Collider2D trigger;
    public Collider2D nonTrigger;

    [SerializeField]
    private float startRadius = 3f;
    [SerializeField]
    private float colliderRadius = 0.06f;

    protected override void Awake()
    {
        base.Awake();

        myCollider = GetComponentInChildren<CircleCollider2D>();
        // The child circle collider starts at the search radius, and is set back to it whenever
        // the target is lost.
        myCollider.radius = startRadius;
    }

    protected override void OnEnable()
    {
        target = null;
        base.OnEnable();
        Color temp = spriteRenderer.color;
        temp.a = 1;
        spriteRenderer.color = temp;
        trigger.enabled = true;
        nonTrigger.enabled = true;

        particleColor = new Color(255f / 255f, 0 / 255f, 0 / 255f, 1);
    }

    protected override IEnumerator Move()
    {
        WaitForFixedUpdate wait = new WaitForFixedUpdate();
        while (true)
        {
            if (target != null)
            {
                if (target.gameObject.activeSelf == false)
                {
                    target = null;
                    myCollider.radius = startRadius;
                    trigger.enabled = true;
                }
                else
                {
                    Vector3 dir = (target.position - transform.position);
                    // Blends the current heading toward the target by four times the frame time
                    // each step, so the missile turns gradually instead of snapping.
                    dir = Vector3.Lerp(transform.right, dir, Time.deltaTime * 4);
                    transform.right = dir;
                    // Only the heading: the speed stays moveSpeedPerSec however far the target is.
                    moveDir = dir.normalized;
                }
            }

            rigidbody2D.velocity = moveDir * moveSpeedPerSec;
            yield return wait;
        }
    }

    protected override void OnTriggerEnter2D(Collider2D col)
    {
        if (col.CompareTag("Enemy") || col.CompareTag("EnemyBoss"))
        {
            if (target == null)
            {
                var enemyComponent = col.GetComponentInParent<Enemy>();

                if (enemyComponent != null)
                {
                    target = enemyComponent.transform;
                    // Once a target is held, later enemy contacts reach the base handler, which
                    // damages the enemy and deactivates the missile.
                    trigger.enabled = false;
                }
            }
            else
            {
                base.OnTriggerEnter2D(col);
            }
        }
    }

}
