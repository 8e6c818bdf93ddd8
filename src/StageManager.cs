/*
 * Builds the level ahead of a rising camera. OnEnable places one random middle piece at y 2.5 and
 * starts a coroutine that watches the camera each frame. Whenever the camera has risen past a
 * threshold, the coroutine spawns the next piece 5 units higher, alternating side and middle
 * pieces and flipping each one randomly by 180 degrees around X and Y.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class StageManager : MonoBehaviour
{
    private static StageManager sInstance;

    [SerializeField]
    private Submarine player;

    [SerializeField]
    private Transform cameraTrans;

    public GameObject[] spawnMiddleSrcs;
    public GameObject[] spawnSideObjSrcs;

    private List<GameObject> mapList = new List<GameObject>();

    private EMAPTYPE nextMapType;

    public static StageManager Instance
    {
        get { return sInstance; }
        private set { }
    }

    private void Awake()
    {
        sInstance = this;
    }

    private void OnEnable()
    {
        SpawnStart();
    }

    private void SpawnStart()
    {
        // The first piece placed here is a middle piece, so the coroutine starts with a side piece
        // to keep the alternation.
        nextMapType = EMAPTYPE.SIDE;

        GameObject temp = null;
        SpawnMapMiddle(new Vector3(0, 2.5f, 0), Quaternion.identity, out temp);
        StartCoroutine(SpawnCoroutine());        
    }

    private void SpawnMapSide(Vector3 pos, Quaternion rot, out GameObject newObj)
    {
        newObj = null;
        // Integer Random.Range excludes the upper bound, so the index is 0 to Length-1. Index 0 is
        // never instantiated and leaves newObj null and that band empty, as does an empty array.
        int randomCount = Random.Range(0, spawnSideObjSrcs.Length);
        if (randomCount != 0)
        {
            newObj = Instantiate(spawnSideObjSrcs[randomCount], pos, rot);
        }
    }

    private void SpawnMapMiddle(Vector3 pos, Quaternion rot, out GameObject newObj)
    {
        newObj = null;
        // Same rule as SpawnMapSide: element 0 is never instantiated.
        int randomCount = Random.Range(0, spawnMiddleSrcs.Length);
        if (randomCount != 0)
        {
            newObj = Instantiate(spawnMiddleSrcs[randomCount], pos, rot);
        }
    }

    IEnumerator SpawnCoroutine()
    {
        yield return null;

        Vector3 prevCameraPos = cameraTrans.position;
        float targetPosY = 7.5f;

        while (true)
        {
            Vector3 cameraPos = cameraTrans.position;
            // Spawns only while the camera is moving up and within 5 units of the next target.
            // With targetPosY 7.5, the first piece appears once the camera passes y 2.5, and the
            // target then moves to 12.5. At most one piece spawns per frame, so the spawner
            // catches up only while the camera keeps rising.
            if (prevCameraPos != cameraPos && cameraPos.y > prevCameraPos.y && cameraPos.y > targetPosY - 5.0f)
            {
                float angleX = 0.0f;
                float angleY = 0.0f;

                if (Random.Range(0, 2) == 0)
                    angleX = 180.0f;

                if (Random.Range(0, 2) == 0)
                    angleY = 180.0f;

                Quaternion randomRot = Quaternion.Euler(angleX, angleY, 0.0f);

                GameObject temp = null;
                switch (nextMapType)
                {
                    case EMAPTYPE.MIDDLE:
                        SpawnMapMiddle(new Vector3(0, targetPosY, 0), randomRot, out temp);
                        nextMapType = EMAPTYPE.SIDE;
                        break;

                    case EMAPTYPE.SIDE:
                        SpawnMapSide(new Vector3(0, targetPosY, 0), randomRot, out temp);
                        nextMapType = EMAPTYPE.MIDDLE;
                        break;
                }

                targetPosY += 5.0f;
            }

            prevCameraPos = cameraTrans.position;
            yield return null;
        }
    }

    private void Reset()
    {
        for (int i = 0; i < mapList.Count; ++i)
            Destroy(mapList[i]);

        mapList.Clear();
    }
}
