/*
 * Area effect that appears at 80% opacity each time it is enabled, fades out and deactivates.
 * Meanwhile every object tagged Enemy that enters its trigger takes 1 damage.
 */
using DG.Tweening;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class SplashObject : MonoBehaviour
{
    SpriteRenderer spriteRenderer;

    private void Awake()
    {
        spriteRenderer = GetComponentInChildren<SpriteRenderer>();
    }

    private void OnEnable()
    {
        spriteRenderer.color = new Color(1f, 1f, 1f, 0.8f);
        StartCoroutine(EnableCorou());
    }

    private IEnumerator EnableCorou()
    {
        // The fade starts a frame after enabling and runs 0.4 s after a 0.1 s delay, so the splash
        // lasts about half a second.
        yield return null;
        spriteRenderer.DOColor(new Color(1, 1, 1, 0), 0.4f).SetDelay(0.1f).OnComplete(() => { gameObject.SetActive(false); });
    }

    private void OnTriggerEnter2D(Collider2D col)
    {
        if (col.CompareTag("Enemy") )
        {
            var other = col.gameObject.GetComponentInParent<EnemyHealth>();
            if (other)
            {
                other.HitMe(1);
            }
        }
    }
}
