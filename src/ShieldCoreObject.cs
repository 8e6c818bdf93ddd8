/*
 * Shield piece that damages any enemy it touches and swings back and forth through half turns
 * while enabled. The main core only deals damage. Any other core also reacts to a trigger contact:
 * it plays a sound, fades, grows to five times its scale, and then destroys itself.
 */
using DG.Tweening;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ShieldCoreObject : MonoBehaviour
{
    public bool isMainCore = true;
    public float damage = 1.0f;

    private void OnTriggerEnter2D(Collider2D col)
    {
        var other = col.gameObject.GetComponentInParent<EnemyHealth>();
        if (other)
        {
            other.HitMe(damage);
        }

        if (isMainCore == true)
        {
            return;
        }

        AudioManager.Instance.PlaySFX("cannon_shield_core");
        DestroyDirection();
    }

    private void DestroyDirection()
    {
        SpriteRenderer spriteRenderer = GetComponentInChildren<SpriteRenderer>();
        if (spriteRenderer != null)
        {
            spriteRenderer.DOColor(new Color(255f / 255f, 255f / 255f, 255f / 255f, 0f), 0.5f).SetDelay(0.2f);
        }
        // The 0.7 s scale tween ends together with the fade (0.2 s delay plus 0.5 s), so the
        // object is destroyed as it becomes invisible.
        transform.DOScale(5.0f, 0.7f).OnComplete(() =>
        {
            Destroy(gameObject);
        });
    }

    private void OnEnable()
    {
        StartCoroutine(Loop());
    }

    private IEnumerator RotateLoop()
    {

        while (true)
        {
            transform.DORotate(new Vector3(0f, 0f, 180f), 2f, RotateMode.WorldAxisAdd).SetEase(Ease.OutExpo).OnComplete(() =>
            {
                transform.DORotate(new Vector3(0f, 0f, -180f), 2f, RotateMode.WorldAxisAdd).SetEase(Ease.OutExpo);
            });
            yield return new WaitForSeconds(4f);

        }
    }

    private IEnumerator Loop()
    {
        yield return null;

        float totalTime = 0f;
        float duration = 2f;
        bool isRight = true;

        while (true)
        {
            totalTime += Time.deltaTime;
            float ratio = totalTime / duration;
            // The shared curve reshapes linear time, so the swing's easing comes from that curve
            // asset rather than from this code.
            float realRatio = MyAnimationCurve.Instance.test.Evaluate(ratio);

            if (isRight == true)
            {
                // Each half-cycle interpolates from identity rather than from the current
                // rotation, toward 180° on one side and -180° on the other.
                transform.rotation = Quaternion.Lerp(Quaternion.identity, Quaternion.Euler(0f, 0f, 180f), realRatio);
            }
            else
            {
                transform.rotation = Quaternion.Lerp(Quaternion.identity, Quaternion.Euler(0f, 0f, -180f), realRatio);
            }

            if (ratio >= 1f)
            {
                totalTime = 0f;
                // When the 2 s half-cycle completes, the timer restarts and the swing switches
                // sides.
                isRight = !isRight;
            }

            yield return null;
        }
    }
}
