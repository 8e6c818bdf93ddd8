/*
 * Once a second, spawns a pooled direct-moving enemy at a random point just below the boss and
 * launches it diagonally down and to the right at speed 3. It draws from the same EnemyDirect pool
 * as the direct-shot skill but uses a fixed heading instead of aiming at the player.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class BossSkillSpawnMeteorEnemy : BossSkill
{
    protected override void BossSkillStartBefore()
    {
        intervalTime = 1f;
    }

    protected override void BossSkillStopBefore()
    {
    }

    protected override IEnumerator SkillCoroutine()
    {
        while (true)
        {
            totalTime += Time.deltaTime;

            if (totalTime >= intervalTime)
            {
                // Carrying the overshoot keeps the average at one spawn per second.
                totalTime -= intervalTime;

                Spawn();
            }

            yield return null;
        }
    }
    
    private void OnEnable()
    {
    }

    private void Spawn()
    {
        Vector3 randPos = new Vector3(Random.Range(-2.5f, 2.5f), Random.Range(0f, -1.8f));

        Vector3 spawnPos = this.transform.position + randPos;

        SpawnEnemyDirect(spawnPos, Quaternion.identity);
    }

    private void SpawnEnemyDirect(Vector3 pos, Quaternion rot)
    {
        GameObject obj = null;

        if (ObjectPoolManager.TryGetNextObject("EnemyDirect", pos, rot, out obj))
        {
            var direct = obj.GetComponent<EnemyDirect>();

            // Normalising (1, -1) gives about (0.707, -0.707), a 45-degree heading down and to the
            // right.
            Vector3 dir = new Vector3(1, -1, 0);
            dir.Normalize();

            if (direct)
            {
                direct.moveSpeed = 3f;
                direct.Fire(dir);
            }
        }
    }
}
