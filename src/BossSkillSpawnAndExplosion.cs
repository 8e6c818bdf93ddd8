/*
 * Every 0.8 seconds, places a pooled explosion enemy at a random point and triggers its Fire. The
 * point lies up to 2.5 units to either side of the boss and up to 5 units below it. Overshoot of
 * the timer is carried over rather than dropped, so the average rate holds when frame times vary.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class BossSkillSpawnAndExplosion : BossSkill
{
    protected override void BossSkillStartBefore()
    {
        //최초 실행 텀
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

                //소환 함수 호출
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
        // The y offset lies between 0 and -5, so explosions can appear further down than the
        // direct-shot spawns.
        Vector3 randPos = new Vector3(Random.Range(-2.5f, 2.5f), Random.Range(0f, -5f));

        Vector3 spawnPos = this.transform.position + randPos;

        SpawnEnemyExplosion(spawnPos, Quaternion.identity);
    }

    private void SpawnEnemyExplosion(Vector3 pos, Quaternion rot)
    {
        GameObject obj = null;

        if (ObjectPoolManager.TryGetNextObject("EnemyExplosion", pos, rot, out obj))
        {
            var explosion = obj.GetComponent<EnemyExplosion>();
            explosion.Fire();
        }
    }
}
