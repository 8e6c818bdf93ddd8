/*
 * Turns the player submarine's trigger contacts into hits. Enemies and enemy projectiles hit the
 * player once, and any EnemyHealth behind them dies unless the player is rush-invincible. A boss
 * hits on entry and again every physics step while the player stays inside it.
 */
using UnityEngine;

[RequireComponent(typeof(Submarine))]
public class SubmarineCollision : MonoBehaviour
{
    private Submarine player;
    /// <summary>
    /// Set on boss entry and cleared on exit; while it is set, FixedUpdate hits the player each
    /// step.
    /// </summary>
    public bool isTriggerBossEnter = false;

    private void Awake()
    {
        player = GetComponent<Submarine>();
    }

    public void OnTriggerEnter2D(Collider2D col)
    {
        if (player != null && player.isDie == true)
        {
            return;
        }
        if (col.CompareTag("Enemy") || col.CompareTag("EnemyProjectile"))
        {
            player.HitAfterInvincible();
            EnemyHealth other = col.GetComponentInParent<EnemyHealth>();
            if(other != null && player.isRushInvincible == false)
            {
                other.Die();
            }
        }
        else if (col.CompareTag("EnemyBoss"))
        {
            player.HitAfterInvincible();
            isTriggerBossEnter = true;
        }
    }

    public void OnTriggerExit2D(Collider2D col)
    {
        if (col.CompareTag("EnemyBoss"))
        {
            isTriggerBossEnter = false;
        }
    }

    private void FixedUpdate()
    {
        if (isTriggerBossEnter == true)
        {
            player.HitAfterInvincible();
        }
    }
}
