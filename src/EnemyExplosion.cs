/*
 * Grows an enemy in, shakes it for 2.5 s and tints it from white to the spawn manager's current
 * colour, then blows it up. The timing is a 0.5 s delay plus a 1 s tint, then 0.2 s more, so the
 * blast comes 1.7 s after Fire. OnEnable resets tweens, rotation, scale and colour so a reused
 * object starts from the same state.
 */
using System.Collections;
using UnityEngine;
using DG.Tweening;

public class EnemyExplosion : MonoBehaviour
{
    [HideInInspector]
    public Transform transform;
    private SpriteRenderer spriteRenderer;
    public GameObject explosionObj;
    private RotateZ rotZ;
    private Vector3 MoveDir = Vector3.one;
    void Awake()
    {
        transform = GetComponent<Transform>();
        rotZ = GetComponent<RotateZ>();
        spriteRenderer = GetComponentInChildren<SpriteRenderer>();
    }
    void OnEnable()
    {
        transform.DOKill();
        transform.localRotation = Quaternion.identity;
        transform.localScale = Vector3.zero;
        spriteRenderer.color = Color.white;
    }
    void OnDisable()
    {
        DOTween.Kill(this);
        // The colour tween would otherwise finish on the reused object and explode it early.
        spriteRenderer.DOKill();
    }
    public void Fire()
    {
        transform.DOScale(1, 0.4f);
        transform.DOShakePosition(2.5f, 0.05f, 300, 90f,false, true);
        spriteRenderer.DOColor(EnemySpawnManager.Instance.currColor, 1f).SetDelay(0.5f).OnComplete(()=>{
           Check();
        });
    }
    void Check()
    {
        // Skips the blast if the object was turned off before the tint finished, since a coroutine
        // cannot start on an inactive object.
        if (gameObject.activeSelf)
        {
            StartCoroutine(Explosion());
        }
    }
    IEnumerator Explosion()
    {
        yield return new WaitForSeconds(0.2f);
        AudioManager.Instance.PlaySFX("enemy_explosion_explo");
        if (explosionObj)
        {
            Instantiate(explosionObj, transform.position, Quaternion.identity);
        }
        gameObject.SetActive(false);
    }

}
