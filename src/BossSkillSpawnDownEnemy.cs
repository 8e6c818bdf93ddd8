/*
 * Every 0.7 seconds, drops a pooled EnemyDown enemy in one of five fixed lanes at the boss's
 * height, with a spawn effect created at the same point. The lanes are at world x -2.5, -1.25, 0,
 * 1.25 and 2.5, whatever the boss's own x. Horizontal movement is switched off on the enemy before
 * it fires.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class BossSkillSpawnDownEnemy : BossSkill
{
    public GameObject spawnEffect;
    private List<float> posXList = new List<float>();

    protected override void Awake()
    {
        base.Awake();
    }

    private void OnEnable()
    {
        intervalTime = 0.7f;

        posXList.Add(-2.5f);
        posXList.Add(-1.25f);
        posXList.Add(0);
        posXList.Add(1.25f);
        posXList.Add(2.5f);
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

    private void Spawn()
    {
        // The integer overload of Random.Range excludes the upper bound, so the index is always
        // valid for the list.
        int randomIndex = Random.Range(0, posXList.Count);

        // Only y follows the boss; x comes from the lane table and z is pinned to 0.
        Vector3 spawnPos = new Vector3(posXList[randomIndex], transform.position.y, 0);

        SpawnEnemy(spawnPos, Quaternion.identity);
    }

    private void SpawnEnemy(Vector3 pos, Quaternion rot)
    {
        GameObject obj = null;

        // The effect is a fresh, unpooled instance, and it is created even when the pool returns
        // no enemy.
        GameObject effect = GameObject.Instantiate(spawnEffect, pos, rot);
        effect.transform.localScale = Vector3.one;

        if (ObjectPoolManager.TryGetNextObject("EnemyDown", pos, rot, out obj))
        {
            EnemyDownWave meteor = obj.GetComponent<EnemyDownWave>();
            meteor.isHorizontalMove = false;
            meteor.Fire();
        }
    }
}
