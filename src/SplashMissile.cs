/*
 * Straight-flying shot that, on meeting a trigger tagged Enemy or EnemyBoss, spawns a splash
 * object at its position with a sound and deactivates itself; other triggers are ignored.
 */
using DG.Tweening;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class SplashMissile : Projectile
{
    public GameObject splashObjSrc;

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
            // Velocity is reapplied every physics step, so the course stays fixed even if
            // something else changes it.
            rigidbody2D.velocity = moveDir * moveSpeedPerSec;
            yield return wait;
        }
    }

    protected override void OnTriggerEnter2D(Collider2D col)
    {
        if (col.CompareTag("Enemy") || col.CompareTag("EnemyBoss"))
        {
            if (splashObjSrc != null)
            {
                Instantiate(splashObjSrc, transform.position, Quaternion.identity);
                AudioManager.Instance.PlaySFX("cannon_splash_explo");
            }
            // Deactivates even when no splash prefab is assigned.
            gameObject.SetActive(false);
        }
    }
}
