/*
 * Every 0.8 seconds, spawns a pooled cross enemy at a random point near the boss and triggers its
 * Fire. The spawn area is 5 units wide, centred on the boss, and reaches down to 7 units below it.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class BossSkillSpawnAndCross : BossSkill
{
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
                // Subtracting intervalTime instead of zeroing keeps the leftover time, so the rate
                // averages one spawn per 0.8 s even when frame times vary.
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
        // The x offset lies between -2.5 and 2.5, and the y offset between 0 and -7.
        Vector3 randPos = new Vector3(Random.Range(-2.5f, 2.5f), Random.Range(0f, -7f));

        Vector3 spawnPos = this.transform.position + randPos;

        SpawnEnemy(spawnPos, Quaternion.identity);
    }

    private void SpawnEnemy(Vector3 pos, Quaternion rot)
    {
        GameObject obj = null;

        if (ObjectPoolManager.TryGetNextObject("EnemyCross", pos, rot, out obj))
        {
            var cross = obj.GetComponent<EnemyCross>();
            cross.Fire();
        }
    }
}
