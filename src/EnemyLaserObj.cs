/*
 * Animates a laser with DOTween. On enable the object pops in from zero scale; then the beam
 * stretches, holds, narrows and fades, and the object deactivates itself. The beam sequence starts
 * only from the completion callback of the scale tween, and OnDisable kills the tweens on this
 * transform.
 */
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;

public class EnemyLaserObj : MonoBehaviour
{
    [SerializeField] private Transform laserTrans = null;

    private SpriteRenderer spriteRenderer = null;

    private void Awake()
    {
        spriteRenderer = GetComponentInChildren<SpriteRenderer>();
    }

    private void OnEnable()
    {
        transform.localScale = Vector3.zero;

        transform.DOScale(1f, 0.4f)
            .SetEase(Ease.OutBack)
            .OnComplete(() => {
                StartCoroutine(LaserFire()); 
            });

        // Alpha goes back to 1 because the previous run faded the sprite out.
        var oriColor = spriteRenderer.color;
        oriColor.a = 1;
        spriteRenderer.color = oriColor;

        // The beam starts at 0.2 on every axis; LaserFire grows only its Y to 9 and later
        // collapses X.
        laserTrans.localScale = new Vector3(0.2f, 0.2f, 0.2f);
    }

    private void OnDisable()
    {
        transform.DOKill(); //OnComplete되기전에 비활성화 될 수 있으니까
    }

    IEnumerator LaserFire()
    {
        yield return new WaitForSeconds(0.2f);

        // The 2.5-second wait starts with this 0.3-second stretch, so the beam holds at full
        // length for about 2.2 s.
        laserTrans.DOScaleY(9f, 0.3f);

        yield return new WaitForSeconds(2.5f);

        //X값 천천히 줄이기
        laserTrans.DOScaleX(0, 0.3f).SetDelay(0.1f);

        var oriColor = spriteRenderer.color;
        oriColor.a = 0f;

        // Deactivation comes from this fade's callback, about 3.2 s after the pop-in ends (0.2 +
        // 2.5 + 0.5).
        spriteRenderer.DOColor(oriColor, 0.5f)
            .OnComplete(() => {
                 gameObject.SetActive(false);
            });
    }
}
