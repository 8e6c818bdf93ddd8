/*
 * A pickup that reacts to any trigger contact: it shows the UI fuel effect, plays a sound and
 * spawns a particle on the player. It then swells and fades out before deactivating. While
 * enabled, it checks once a second whether it has fallen off the bottom of the screen.
 */
using System.Collections;
using UnityEngine;
using DG.Tweening;

public class FuelItem : MonoBehaviour
{
    SpriteRenderer[] spriteRenderers;

    [SerializeField]
    BlinkColorSprite bcs;
    public GameObject particleSrc;
    Collider2D collider2D;
    void Awake()
    {
        spriteRenderers = GetComponentsInChildren<SpriteRenderer>();
        collider2D = GetComponent<Collider2D>();

    }
    private void OnEnable()
    {
        transform.localScale = Vector3.one;
        foreach(var sr in spriteRenderers)
        {
            sr.color = Color.white;
        }
        bcs.enabled = true;
        // OnEnable restores everything Disable changes, so a reused item comes back visible and
        // collidable.
        collider2D.enabled = true;
        StartCoroutine(CheckDownCamera());
    }
    private void OnTriggerEnter2D(Collider2D col)
    {
        UIManager.Instance.GenerationFuelEffect(transform.position);
        bcs.enabled = false;
        if (particleSrc)
        {
            Instantiate(particleSrc, GameManager.Instance.player.transform.position, Quaternion.identity, GameManager.Instance.player.transform);
        }
        AudioManager.Instance.PlaySFX("item_get");
        Disable();
    }
    void Disable()
    {
        // The collider goes off first so a second contact during the 0.6 s tween cannot trigger it
        // again.
        collider2D.enabled = false;
        transform.DOScale(5, 0.6f).OnComplete(()=>{
            gameObject.SetActive(false);
        });
        foreach(var sr in spriteRenderers)
        {
            sr.DOColor(new Color(1,1,1,0),0.5f);
        }
    }
    IEnumerator CheckDownCamera()
    {
        WaitForSeconds wait = new WaitForSeconds(1f);
        Camera camera = Camera.main;
        Transform trans = transform;
        while(true)
        {
            Vector2 screenPos = camera.WorldToScreenPoint(trans.position);
            // A screen y below -200 means the item sits more than 200 pixels under the bottom
            // edge.
            if(screenPos.y + 200 < 0)
            {
                gameObject.SetActive(false);
            }
            yield return wait;
        }
    }
}
