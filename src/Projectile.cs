/*
 * Base for pooled projectiles that are reused by toggling the GameObject active. Enabling resets
 * the direction and tint, cancels any pending timed fade and starts an off-screen check. Fire then
 * sets the direction and starts the subclass's Move coroutine, and SetTimer can schedule a
 * fade-out that deactivates the shot. By default a trigger contact plays hit effects, damages an
 * EnemyHealth in the parent chain and deactivates the projectile, and any collision also
 * deactivates it.
 */
using DG.Tweening;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Projectile : MonoBehaviour
{
    [HideInInspector]
    public Transform transform;
    [HideInInspector]
    public Rigidbody2D rigidbody2D;

    [HideInInspector]
    public float moveSpeedPerSec = 3;

    protected Vector3 moveDir = Vector3.zero;

    /// <summary>
    /// When set, the prefab's own sprite tint is kept (at full alpha) instead of being forced to
    /// white on reuse.
    /// </summary>
    public bool spriteColorInit = false;

    public GameObject blockCollisionParticleSrc = null;

    public float damage = 1.0f;

    private Transform modelTrans;
    public SpriteRenderer spriteRenderer;
    protected Color particleColor = Color.white;

    public float liveTime = 1.5f;

    protected virtual void Awake()
    {
        transform = GetComponent<Transform>();
        rigidbody2D = GetComponent<Rigidbody2D>();
        spriteRenderer = GetComponentInChildren<SpriteRenderer>();
        modelTrans = transform.FindChild("Model");
    }

    protected virtual void OnEnable()
    {
        // Reset so a reused shot does not keep the previous flight's heading.
        moveDir = Vector3.zero;
        if (spriteColorInit == false)
        {
            spriteRenderer.color = Color.white;
        }
        else
        {
            // The timer's fade left alpha at 0.
            Color temp = spriteRenderer.color;
            temp.a = 1;
            spriteRenderer.color = temp;
        }

        if (IsInvoking("DisableBeforeDirection") == true)
        {
            CancelInvoke("DisableBeforeDirection");
        }

        StartCoroutine(CheckOutOfCamera());
    }

    /// <summary>
    /// Call only after the object is active: coroutines cannot start on an inactive object, and
    /// OnEnable would clear the direction set here.
    /// </summary>
    public void Fire(Vector3 moveDir)
    {
        this.moveDir = moveDir;

        StartCoroutine(Move());
    }

    public void SetTimer(float time)
    {
        // Zero means no timer: the call returns without changing liveTime or any fade already
        // scheduled.
        if (time == 0)
        {
            return;
        }

        liveTime = time;
        if (IsInvoking("DisableBeforeDirection") == true)
        {
            CancelInvoke("DisableBeforeDirection");
        }

        // Rescheduling replaces an earlier timer, so the latest call decides when the shot fades.
        Invoke("DisableBeforeDirection", liveTime);
    }

    protected void DisableBeforeDirection()
    {
        var temp = spriteRenderer.color;
        temp.a = 0;

        // Fades alpha to 0 over 0.3 s, then deactivates; OnEnable restores alpha when the shot is
        // reused.
        spriteRenderer.DOColor(temp, 0.3f).OnComplete(() => { Disable(); });
    }

    protected virtual IEnumerator Move()
    {
        rigidbody2D.velocity = moveDir * moveSpeedPerSec;
        // The base movement sets velocity once; subclasses override this to steer or to reapply
        // velocity every physics step.
        yield return null;
    }

    private void OnDisable()
    {
        if (IsInvoking("DisableBeforeDirection") == true)
        {
            CancelInvoke("DisableBeforeDirection");
        }
        // A fade still running would deactivate the shot after its reuse.
        spriteRenderer.DOKill();
    }

    protected virtual void OnTriggerEnter2D(Collider2D col)
    {
        DisableParticle();

        var other = col.gameObject.GetComponentInParent<EnemyHealth>();
        if (other)
        {
            other.HitMe(damage);
        }
        Disable();
    }

    protected virtual void OnCollisionEnter2D(Collision2D col)
    {
        if(col.gameObject != null)
        {
            DisableParticle();
        }
        Disable();
    }

    protected virtual void DisableParticle()
    {
        AudioManager.Instance.PlaySFX("enemy_hit");
        if (blockCollisionParticleSrc != null)
        {
            var particle = Instantiate(blockCollisionParticleSrc, transform.position, Quaternion.identity);
            if (particle != null)
            {
                particle.transform.right = this.transform.up;
            }
        }
    }

    protected void Disable()
    {
        this.gameObject.SetActive(false);
    }

    private IEnumerator CheckOutOfCamera()
    {
        WaitForSeconds wait = new WaitForSeconds(0.2f);
        yield return wait;
        Camera camera = Camera.main;
        while (true)
        {
            var screenPoint = camera.WorldToScreenPoint(transform.position);
            // The margin is 100 pixels beyond each screen edge: on a 1080-pixel-wide screen, an x
            // below -100 or above 1180 deactivates the shot.
            if (screenPoint.x < -100 || screenPoint.y < -100 || screenPoint.x > camera.pixelWidth + 100 || screenPoint.y > camera.pixelHeight + 100)
            {
                Disable();
                yield break;
            }
            yield return wait;
        }
    }
}
