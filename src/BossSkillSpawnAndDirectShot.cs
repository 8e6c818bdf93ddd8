/*
 * Once a second, spawns a pooled direct-moving enemy at a random point just below the boss and
 * aims it at the player's position at that moment, at speed 5. The direction passed to Fire is
 * worked out once, at spawn.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class BossSkillSpawnAndDirectShot : BossSkill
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
        // Offsets span 2.5 units to either side of the boss and up to 1.8 units below it.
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

            // Aim is measured from the spawn point, not from the boss, so each enemy heads
            // straight at the player from where it appears.
            Vector3 dir = GameManager.Instance.player.transform.position - pos;
            dir.Normalize();

            if (direct)
            {
                direct.moveSpeed = 5f;
                direct.Fire(dir);
            }
        }
    }
}
