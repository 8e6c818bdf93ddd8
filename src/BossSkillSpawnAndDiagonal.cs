/*
 * Spawns pooled EnemyDirectHex enemies to the left of the boss and sends each one diagonally down
 * and to the right at speed 4. Spawns come in groups of five, 0.8 seconds apart, and each group is
 * followed by a 5-second pause. spawnCount tracks the position within the group and is reset on
 * enable.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

//보스 소환 후 대각 슈팅 스킬
public class BossSkillSpawnAndDiagonal : BossSkill
{
    private int spawnCount = 0;
    private int limitCount = 5;

    protected override void BossSkillStartBefore()
    {
        intervalTime = 0.8f;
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
                totalTime -= intervalTime;

                Spawn();

                spawnCount++;

                if (spawnCount == limitCount)
                {
                    spawnCount = 0;
                    // The pause happens inside the coroutine, so no time accumulates during it.
                    // totalTime still holds the leftover from the fifth spawn, so the next spawn
                    // comes at most 0.8 s after the pause ends.
                    yield return new WaitForSeconds(5f);
                }
            }

            yield return null;
        }
    }

    private void OnEnable()
    {
        spawnCount = 0;
    }

    private void Spawn()
    {
        // The x offset lies between 1.5 and 3 units to the left of the boss, and the y offset
        // within 2 units above or below it.
        Vector3 randPos = new Vector3(Random.Range(-3f, -1.5f), Random.Range(2f, -2f));

        Vector3 spawnPos = this.transform.position + randPos;

        SpawnEnemyDirect(spawnPos, Quaternion.identity);
    }

    private void SpawnEnemyDirect(Vector3 pos, Quaternion rot)
    {
        GameObject obj = null;

        if (ObjectPoolManager.TryGetNextObject("EnemyDirectHex", pos, rot, out obj))
        {
            EnemyDirect direct = obj.GetComponent<EnemyDirect>();

            Vector3 dir = new Vector3(1, -1, 0);
            // Normalising (1, -1) gives about (0.707, -0.707), a 45-degree heading down and to the
            // right.
            dir.Normalize();

            // If the pooled object has no EnemyDirect, it is placed but not launched.
            if (direct)
            {
                direct.moveSpeed = 4f;
                direct.Fire(dir);
            }
        }
    }
}
