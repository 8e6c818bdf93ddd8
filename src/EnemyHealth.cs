/*
 * Tracks an enemy's hit points, mirrors them to the HP bar and tints its sprites towards white as
 * health drops. HitMe subtracts the damage, updates the bar and tint, then calls DieCheck. Die
 * removes the enemy from the spawn manager's list before handing off to Enemy.Die.
 */
using UnityEngine;
using UnityEngine.UI;

public partial class EnemyHealth : MonoBehaviour
{
    private float myHp;
    public float myHpMax;
    public Vector3 canvasOffset;

    public GameObject enemyHpCanvasObj;

    EnemyCanvas ec;

    Enemy enemy;

    private void Awake()
    {
        ec = GetComponentInChildren<EnemyCanvas>();
        enemy = GetComponent<Enemy>();
    }

    private void OnEnable()
    {
        // Each enable restores full HP from myHpMax. SetHp overwrites both values when Enemy.SetHp
        // is given a new maximum.
        myHp = myHpMax;
        isDie = false;
    }

    public void SetHp(float maxHp)
    {
        myHpMax = maxHp;
        myHp = myHpMax;

        if (ec)
        {
            ec.SetHpBar(myHp / myHpMax);
        }
    }

    public void HitMe(float damage)
    {
        myHp -= damage;

        // Clamped so that overkill gives 0 rather than a negative fill: with a maximum of 100, 130
        // damage gives a ratio of 0.
        float hpRatio = Mathf.Clamp01(myHp / myHpMax);

        if (ec)
        {
            ec.SetHpBar(hpRatio);
        }

        foreach (var renderer in enemy.spriteRenderer)
        {
            if (renderer)
            {
                Color normalColor = EnemySpawnManager.Instance.currColor;
                // At full health the sprite keeps the spawn colour; at 25 percent health it is 75
                // percent of the way to white.
                renderer.color = Color.Lerp(normalColor, Color.white, 1f - hpRatio);
            }
        }

        DieCheck();
    }

    public void Die()
    {
        EnemySpawnManager.Instance.RemoveEnemyListMe(this.gameObject);

        enemy.Die();
    }

    private void OnDrawGizmosSelected()
    {
        Gizmos.color = Color.red;
        Gizmos.DrawWireSphere(transform.position + canvasOffset, 0.2f);
    }
}
