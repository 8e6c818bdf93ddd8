/*
 * Base component for pooled enemies. Each enable resets the visuals, collider and death state, and
 * starts two watchers. One waits until the enemy is about to scroll onto the top of the screen
 * before starting its EnemyMove; the other deactivates the enemy once it falls well below the
 * bottom. Die and GameOverDie both check isDie and stop movement and collision. They then either
 * hand off to EnemyBoss, or play the death object's animation and deactivate the object.
 * EnemyHealth reaches Die through its own Die method.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Enemy : MonoBehaviour
{
    /// <summary>
    /// Cached in Awake. This field hides the inherited transform property, so code in this class
    /// reads the cached component.
    /// </summary>
    [HideInInspector]
    public Transform transform;
    protected EnemyHealth enemyHealth;
    private EnemyMove myMove;
    public EENEMYTYPE myEnemyType;
    /// <summary>
    /// Filled in Awake from every child renderer, replacing anything assigned in the Inspector.
    /// </summary>
    public SpriteRenderer[] spriteRenderer;
    public Collider2D myCollider2D;
    public GameObject dieDirectionObj;
    private bool isDie = false;
    public int takeSlotNum = 1;
    
    protected virtual void Awake()
    {
        enemyHealth = GetComponent<EnemyHealth>();
        myMove = GetComponent<EnemyMove>();
        transform = GetComponent<Transform>();
        spriteRenderer = GetComponentsInChildren<SpriteRenderer>();
    }

    protected virtual void OnEnable()
    {
        // Unity stops an object's coroutines when it is deactivated, so both watchers are
        // restarted here on every enable.
        StartCoroutine(CheckStartMoveOn());
        
        if (spriteRenderer != null)
        {
            foreach(var renderer in spriteRenderer)
            {
                if (renderer)
                {
                    renderer.enabled = true;
                    renderer.transform.localScale = Vector3.one;
                }
            }
        }

        if (myCollider2D)
        {
            myCollider2D.enabled = true;
        }

        if (dieDirectionObj)
        {
            dieDirectionObj.SetActive(false);
        }

        // Tints every renderer with the spawn manager's current colour, which also clears any
        // whitening from a previous life applied by EnemyHealth.HitMe. When there is no manager,
        // the old colour stays.
        foreach(var r in spriteRenderer)
        {
            if (EnemySpawnManager.Instance != null && r)
            {
                r.color = EnemySpawnManager.Instance.currColor;
            }
        }

        StartCoroutine(CheckDownCamera());

        isDie = false;
    }

    public void SpawnSetting()
    {
        if (myMove != null)
        {
            myMove.SpawnSetting();
        }
    }

    public void SetHp(float maxHp)
    {
        enemyHealth.SetHp(maxHp);
    }

    IEnumerator CheckStartMoveOn()
    {
        // Skips the enabling frame, so the position read is the one after any placement done in
        // that same frame.
        yield return null;

        var wait = new WaitForSeconds(0.3f);
        var cachedCamera = Camera.main;

        while (true)
        {
            // The probe point is 1.5 units below the enemy. Movement starts once that point is at
            // or below the top edge of the screen, which is just before the enemy itself scrolls
            // in. The check repeats every 0.3 s.
            Vector2 worldToScreenPos = cachedCamera.WorldToScreenPoint(transform.position + new Vector3(0, -1.5f, 0));

            if (worldToScreenPos.y > cachedCamera.pixelHeight)
            {
                yield return wait;
            }
            else
            {
                if (myMove)
                {
                    myMove.StartMove();
                }

                yield break;
            }
        }
    }

    //hp 0
    public void Die()
    {
        // Makes repeated calls harmless, for example a hit landing while the death animation
        // plays.
        if (isDie) return;

        isDie = true;

        GameManager.Instance.ShakeCamera();

        if (myCollider2D)
        {
            myCollider2D.enabled = false;
        }

        if (myMove)
        {
            myMove.StopMove();
        }

        if (dieDirectionObj)
        {
            dieDirectionObj.SetActive(true);
        }

        // A boss keeps its renderers, and EnemyBoss plays its own particle and deactivates the
        // object. Ordinary enemies play a sound, hide their sprites and wait for the death
        // animation.
        EnemyBoss boss = GetComponent<EnemyBoss>();

        if (boss != null)
        {
            boss.Die();
        }
        else
        {
            AudioManager.Instance.PlaySFX("enemy_die");

            foreach (var renderer in spriteRenderer)
            {
                if (renderer)
                {
                    renderer.enabled = false;
                }
            }

            StartCoroutine(DieAnimSync());
        }
    }

    /// <summary>
    /// Same shutdown as Die, but without camera shake or sound. Movement and collision stop at
    /// once, and the death visuals follow only after 2.5 seconds.
    /// </summary>
    public void GameOverDie()
    {
        if (isDie) return;

        isDie = true;


        if (myCollider2D)
        {
            myCollider2D.enabled = false;
        }

        if (myMove)
        {
            myMove.StopMove();
        }

        StartCoroutine(GameOverDieCorou());
        
    }


    IEnumerator GameOverDieCorou()
    {
        yield return new WaitForSeconds(2.5f);

        if (dieDirectionObj)
        {
            dieDirectionObj.SetActive(true);
        }

        EnemyBoss boss = this.GetComponent<EnemyBoss>();

        if (boss != null)
        {
            boss.Die();
        }
        else
        {
            StartCoroutine(DieAnimSync());

            foreach (var renderer in spriteRenderer)
            {
                if (renderer)
                {             
                    renderer.enabled = false;
                }
            }
        }
    }

    IEnumerator DieAnimSync()
    {
        // Waits a frame so the newly activated death object's animator is playing before its
        // normalizedTime is read.
        yield return null;
        
        if (dieDirectionObj)
        {
            Animator anim = dieDirectionObj.GetComponent<Animator>();

            while (true)
            {
                var animState = anim.GetCurrentAnimatorStateInfo(0);

                // normalizedTime reaches 1 once the current state has played through once. Without
                // a death object, the enemy is deactivated after that single frame.
                if (animState.normalizedTime >= 1f)
                {
                    break;
                }

                yield return null;
            }
        }
        
        gameObject.SetActive(false);
    }

    IEnumerator CheckDownCamera()
    {
        WaitForSeconds wait = new WaitForSeconds(1f);

        yield return wait;
        
        Camera camera = Camera.main;
        Transform trans = transform;

        while (true)
        {
            Vector2 screenPos = camera.WorldToScreenPoint(trans.position);

            // Screen y is measured from the bottom edge, so this triggers once the enemy is more
            // than 200 pixels below the screen. The check runs every second, after a one-second
            // delay.
            if (screenPos.y + 200 < 0)
            {
                gameObject.SetActive(false);
            }

            yield return wait;
        }
    }
}
