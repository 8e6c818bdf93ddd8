/*
 * Spawns waves of pooled enemies, bosses and fuel items just above the camera and tracks what it
 * spawned. SpawnStart resets enemyLevel and restarts two coroutines. ColorCheck turns the camera
 * height into myHeightRatio and a colour every 0.2 seconds, and SpawnCheck spawns one wave every 2
 * seconds and raises enemyLevel. Spawn picks distinct lanes from five x positions, takes objects
 * by name from ObjectPoolManager and sets their scale and hp from enemyLevel. Spawned enemies and
 * bosses go into spawnObjectList, which GameOver uses to end the active enemies before clearing
 * the list and stopping the waves.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using EZObjectPools;

public class EnemySpawnManager : MonoBehaviour
{
    /// <summary>
    /// Awake assigns this to the latest instance without checking for an earlier one.
    /// </summary>
    public static EnemySpawnManager Instance;

    // 보스(2개, 각도 회전하는 총알 쏘는보스, 각도로 고정시켜서 아래 총알쏘는 보스)
    List<GameObject> spawnObjectList = new List<GameObject>();
    /// <summary>
    /// Each name must be a pool key in ObjectPoolManager. BossRadial is only a prefix, because
    /// SpawnBoss appends 01, 02 or 03 to it.
    /// </summary>
    List<string> bossObjPoolName = new List<string>() { "BossRadial", "BossCross", "BossDiagonal", "BossDirectShot", "BossExplosion", "BossLaser", "BossDownEnemy", "BossMeteor" };
    public float offsetY = 0.2f; // 스폰 y 위치 랜덤 오프셋

    [SerializeField]
    Transform cameraTrans;

    /// <summary>
    /// Holds the nine colours set in Awake, which ColorCheck samples by height.
    /// </summary>
    Color[] colors;
    public Color currColor;

    // 최대 5칸
    const int posSize = 5;
    // x 위치 모음
    float[] posX = new float[posSize];

    // 적 레벨
    public int enemyLevel;
    // 비율
    public float myHeightRatio;

    // 위치 중복 확인
    List<int> overlapCheck = new List<int>();

    void Awake()
    {
        Instance = this;

        for (int i = 0; i < posSize; ++i)
        {
            // Gives five lanes at x = -2, -1, 0, 1 and 2.
            posX[i] = (-2) + (1 * i);
        }

        colors = new Color[9];
        colors[0] = myColor.GetColor(228, 0, 18, 255);
        colors[1] = myColor.GetColor(255, 127, 0, 255);
        colors[2] = myColor.GetColor(255, 194, 0, 255);
        colors[3] = myColor.GetColor(2, 165, 2, 255);
        colors[4] = myColor.GetColor(58, 232, 232, 255);
        colors[5] = myColor.GetColor(20, 98, 224, 255);
        colors[6] = myColor.GetColor(116, 0, 206, 255);
        colors[7] = myColor.GetColor(89, 89, 89, 255);
        colors[8] = myColor.GetColor(20, 20, 20, 255);
    }

    void Start()
    {
        enemyLevel = 1;
    }

    public void AllSpawnDelete()
    {
        // Only deactivates the objects. The list keeps its entries until GameOver clears it or
        // RemoveEnemyListMe removes them.
        foreach (var item in spawnObjectList)
        {
            item.SetActive(false);
        }
    }

    /// <summary>
    /// Only enemies still active get GameOverDie. The list is cleared and the waves stop afterwards
    /// so the next SpawnStart begins empty.
    /// </summary>
    public void GameOver()
    {
        foreach (var item in spawnObjectList)
        {
            if (item.activeSelf)
            {
                Enemy enemy = item.GetComponent<Enemy>();
                if (enemy != null)
                {
                    enemy.GameOverDie();
                }
            }
        }
        spawnObjectList.Clear();
        // StopCoroutine with a string stops only coroutines started with that string, which is how
        // SpawnStart starts SpawnCheck. ColorCheck is left running.
        StopCoroutine("SpawnCheck");

        // 효과음 딜레이 걸어서 사운드 하게 만들어봄
        StartCoroutine(GameOverSoundSync());
    }

    IEnumerator GameOverSoundSync()
    {
        // 폭발 연출 타이밍에 맞춰 효과음 재생
        yield return new WaitForSeconds(2.5f);
        // WaitForSeconds counts scaled time, so a pause with timeScale 0 also delays this sound.
        AudioManager.Instance.PlaySFX("enemy_gameover");
    }

    public void SpawnStart()
    {
        enemyLevel = 1;
        // Stopping first keeps a second SpawnStart from running two wave loops at once.
        StopCoroutine("SpawnCheck");
        StartCoroutine("SpawnCheck");

        StopCoroutine("ColorCheck");
        StartCoroutine("ColorCheck");
    }

    IEnumerator ColorCheck()
    {
        WaitForSeconds wait = new WaitForSeconds(0.2f);
        while (true)
        {
            float nextSpawnPosY = cameraTrans.position.y + 5f;
            // Maps a spawn height of 0 to 600 onto 0 to 1, clamped. For example, a camera at y 295
            // gives 300/600 = 0.5, the threshold SpawnCheck uses for extra enemy types.
            myHeightRatio = Mathf.InverseLerp(0, 600, nextSpawnPosY);
            currColor = myColor.LerpArray(myHeightRatio, colors);

            yield return wait;
        }
    }

    /// <summary>
    /// One wave every 2 seconds of scaled time: a 3% boss roll (Random.Range(0,100) gives 0..99) or
    /// a normal wave, then extra types once myHeightRatio passes 0.5. enemyLevel rises by one per
    /// wave.
    /// </summary>
    IEnumerator SpawnCheck()
    {
        while (true)
        {
            // 카메라 위치 기준 화면 위쪽에 스폰
            float nextSpawnPosY = cameraTrans.position.y + 5f;

            // 스폰 보스
            if (Random.Range(0, 100) < 3)
            {
                SpawnBoss(nextSpawnPosY);
            }
            // 스폰 적
            else
            {
                Spawn(nextSpawnPosY, EENEMYTYPE.NORMAL);
            }

            // Extra enemy types depend on level: 5 to 9 adds worms, 10 to 20 a follow group, and
            // above 20 scale and shoot enemies. Each needs myHeightRatio above 0.5, and levels 1
            // to 4 get none.
            if (enemyLevel >= 5 && enemyLevel < 10)
            {
                if (myHeightRatio > 0.5f)
                    Spawn(nextSpawnPosY, EENEMYTYPE.WORM);
            }
            else if (enemyLevel >= 10 && enemyLevel <= 20)
            {
                if (myHeightRatio > 0.5f)
                    Spawn(nextSpawnPosY, EENEMYTYPE.FOLLOW);
            }
            else if (enemyLevel > 20)
            {
                if (myHeightRatio > 0.5f)
                {
                    Spawn(nextSpawnPosY, EENEMYTYPE.SCALE);

                    Spawn(nextSpawnPosY, EENEMYTYPE.SHOOT);
                }
            }
            enemyLevel++;
            yield return new WaitForSeconds(2f);
        }
    }

    void SpawnBoss(float y)
    {
        Vector3 pos = new Vector3(0f, y, 0f);
        GameObject go = null;

        // 보스 풀 이름 중 랜덤 선택
        int random = Random.Range(0, bossObjPoolName.Count);
        string name = bossObjPoolName[random];
        if (name == "BossRadial") // 탄이 좌, 우 방향으로 각각 퍼짐 나머지는 아래쪽 중앙으로 갈 수 있도록
        {
            switch (Random.Range(1, 4))
            {
                case 1:
                    name += "01";
                    break;
                case 2:
                    name += "02";
                    break;
                case 3:
                    name += "03";
                    break;
            }
        }
        // 선택한 이름을 키로 풀링 테이블에서 가져온다.
        if (ObjectPoolManager.TryGetNextObject(name, pos, Quaternion.identity, out go))
        {
            EnemyHealth eHealth = go.GetComponent<EnemyHealth>();
            // Boss hp grows with the wave, so at enemyLevel 10 it is 30 * 10 = 300.
            eHealth.SetHp(30f * enemyLevel);

            spawnObjectList.Add(go);
        }
    }
    // y position
    void Spawn(float y, EENEMYTYPE enemyType)
    {
        // The list is cleared on each call, so lanes stay distinct only within one call. Two calls
        // in the same wave can share a lane.
        overlapCheck.Clear();

        // WORM, SCALE and SHOOT come one at a time.
        int spawnCount = 1;
        // 1. 일반 적 -> 1~4마리
        if (enemyType == EENEMYTYPE.NORMAL)
        {
            // The int upper bound is exclusive, so NORMAL counts are 1 below level 2, 1 to 2 below
            // 4, 1 to 3 below 6 and 1 to 4 after that. FOLLOW uses the same ranges for levels up
            // to 6, up to 8, up to 11 and above.
            if (enemyLevel < 2)
            {
                spawnCount = Random.Range(1, 2);
            }
            else if (enemyLevel < 4)
            {
                spawnCount = Random.Range(1, 3);
            }
            else if (enemyLevel < 6)
            {
                spawnCount = Random.Range(1, 4);
            }
            else
            {
                spawnCount = Random.Range(1, 5);
            }
            
        }
        // 2. 추적 적 -> 1~4마리
        if (enemyType == EENEMYTYPE.FOLLOW)
        {
            if (enemyLevel <= 6)
            {
                spawnCount = Random.Range(1, 2);
            }
            else if (enemyLevel <= 8)
            {
                spawnCount = Random.Range(1, 3);
            }
            else if (enemyLevel <= 11)
            {
                spawnCount = Random.Range(1, 4);
            }
            else
            {
                spawnCount = Random.Range(1, 5);
            }

        }

        float randWave = Random.Range(0f, 100f);
        bool isFuelBarWave = false;

        // About a quarter of NORMAL waves also drop a fuel item.
        if (randWave < 25f && spawnCount <= 4 && enemyType == EENEMYTYPE.NORMAL)
        {
            isFuelBarWave = true;
        }
        for (int i = 0; i < spawnCount; ++i)
        {
            // 0~4
            int xRand = Random.Range(0, posX.Length);

            // 오브젝트는 겹치지 않도록 하기 위해서 아래 코드 구현
            while (overlapCheck.Contains(xRand))
            {
                // At most four enemies share five lanes, so this reroll always finds a free lane
                // and ends.
                xRand = Random.Range(0, posX.Length);
            }
            // 리스트에 xRand 값 허용시 추가하기
            overlapCheck.Add(xRand);

            // 여기서 스폰하는 위치 설정
            float yValue = Random.Range(-offsetY, offsetY);
            // Each object lands within ±0.25 of its lane's x and within ±offsetY of the spawn
            // height.
            Vector3 spawnPos = new Vector3(posX[xRand] + Random.Range(-0.25f, 0.25f), yValue + y, 0f);
            GameObject enemyInstance = null;
            SpawnEnemy(enemyType, spawnPos, Quaternion.identity, out enemyInstance);
            if (enemyInstance != null)
            {
                Enemy enemyScript = enemyInstance.GetComponent<Enemy>();
                if (enemyScript)
                {
                    enemyScript.SpawnSetting();
                }
                if (enemyScript.myEnemyType == EENEMYTYPE.NORMAL) // 랜덤 크기
                {
                    // A NORMAL enemy's scale is rolled between 0.4 and 1.5 and its hp is 7 per
                    // level, so 42 at level 6. FOLLOW enemies get half that hp at a fixed 0.4
                    // scale.
                    float randScale = Random.Range(0.4f, 1.5f);
                    enemyInstance.transform.localScale = new Vector3(randScale, randScale, randScale);

                    enemyScript.SetHp(7 * enemyLevel);
                }
                else if (enemyScript.myEnemyType == EENEMYTYPE.FOLLOW)// 낚시치
                {
                    float randScale = 0.4f;
                    enemyInstance.transform.localScale = new Vector3(randScale, randScale, randScale);

                    enemyScript.SetHp(7 * enemyLevel * 0.5f);
                }
            }
        }

        // 해당 spawn 할때 연료 스폰
        if (isFuelBarWave)
        {
            // The fuel item takes a lane that none of this call's enemies used, and with at most
            // four enemies one lane is always left. It is not added to spawnObjectList.
            int xRand = Random.Range(0, posX.Length);

            while (overlapCheck.Contains(xRand))
            {
                xRand = Random.Range(0, posX.Length);
            }

            float yValue = Random.Range(-offsetY, offsetY);
            Vector3 spawnPos = new Vector3(posX[xRand] + Random.Range(-0.25f, 0.25f), yValue + y, 0f);
            GameObject obj = null;
            ObjectPoolManager.TryGetNextObject("FuelItem", spawnPos, Quaternion.identity, out obj);
        }
    }

    void SpawnEnemy(EENEMYTYPE enemyType, Vector3 pos, Quaternion rot, out GameObject newObj)
    {
        // 풀링에서 이름을 가지고 적을 생성
        string name = string.Empty;
        // NORMAL picks EnemyBar or Enemy with about even odds. Every name here must match a
        // PoolName registered in ObjectPoolManager.
        switch (enemyType)
        {
            case EENEMYTYPE.NORMAL:
                if (Random.value <= 0.5f)
                {
                    name = "EnemyBar";
                }
                else
                {
                    name = "Enemy";
                }
                break;
            case EENEMYTYPE.WORM:
                name = "EnemyWorm";
                break;
            case EENEMYTYPE.FOLLOW:
                name = "EnemyFollow";
                break;
            case EENEMYTYPE.SCALE:
                name = "EnemyScale";
                break;
            case EENEMYTYPE.SHOOT:
                name = "EnemyShoot";
                break;
        }

        // Only objects the pool hands out are tracked. An unknown name gets null from
        // ObjectPoolManager, and nothing is added.
        if (ObjectPoolManager.TryGetNextObject(name, pos, rot, out newObj))
        {
            spawnObjectList.Add(newObj);
        }
    }

    public void RemoveEnemyListMe(GameObject enemyObj)
    {
        if (spawnObjectList.Contains(enemyObj))
        {
            spawnObjectList.Remove(enemyObj);
        }
    }
}
