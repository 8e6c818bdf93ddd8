/*
 * Every 2 seconds, spawns a pooled laser enemy near the boss and points it at the player's current
 * position, measured from the spawn point. The offset range matches the direct-shot skill: up to
 * 2.5 units to either side and up to 1.8 units below.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class BossSkillSpawnAndLaser : BossSkill
{
    protected override void BossSkillStartBefore()
    {
        intervalTime = 2f;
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

        if (ObjectPoolManager.TryGetNextObject("EnemyLaser", pos, rot, out obj))
        {
            EnemyLaser laser = obj.GetComponent<EnemyLaser>();

            // If the player sits exactly at the spawn point, the vector is zero and Normalize
            // leaves it zero.
            Vector3 dir = GameManager.Instance.player.transform.position - pos;
            dir.Normalize();

            // If the pooled object has no EnemyLaser, it stays placed without firing.
            if (laser)
            {
                laser.Fire(dir);
            }
        }
    }
}
