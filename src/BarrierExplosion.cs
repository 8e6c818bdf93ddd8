/*
 * Expanding blast that damages every enemy whose collider enters its trigger, then fades out and
 * destroys itself. Each enable starts the whole sequence, and the sequence ends by destroying the
 * object.
 */
using DG.Tweening;
using UnityEngine;

public class BarrierExplosion : MonoBehaviour
{
    public float damage = 1.0f;

    private void OnTriggerEnter2D(Collider2D col)
    {
        EnemyHealth other = col.gameObject.GetComponentInParent<EnemyHealth>();
        if (other)
        {
            other.HitMe(damage);
        }
    }

    private void OnEnable()
    {
        transform.localScale = new Vector3(0.15f, 0.15f, 0.15f);
        transform.DOScale(2f, 0.3f);

        Disappear();
    }

    private void Disappear()
    {
        SpriteRenderer[] renderers = GetComponentsInChildren<SpriteRenderer>();

        foreach (var item in renderers)
        {
            item.DOColor(new Color(255f / 255f, 255f / 255f, 255f / 255f, 0f), 0.3f).SetDelay(0.7f);

        }

        // The fade ends at 0.7 + 0.3 = 1.0 s, so destruction at 1.1 s comes after every sprite is
        // fully transparent.
        Invoke("SelfDestroy", 1.1f);
    }

    private void SelfDestroy()
    {
        Destroy(gameObject);
    }
}
