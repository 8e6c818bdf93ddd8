/*
 * Moves an enemy down 1 unit per second in a zigzag. If isHorizontalMove is set, it also swings
 * sideways at 2 units per second and reverses every 0.6 s. Fire starts the motion, which runs
 * until the object is disabled.
 */
using System.Collections;
using UnityEngine;

public class EnemyDownWave : MonoBehaviour
{
    [HideInInspector]
    public Transform transform;
    private float moveXPerSec = 2f;
    private float moveDownPerSec = 1f;

    public bool isHorizontalMove = true;

    void Awake()
    {
        transform = GetComponent<Transform>();
    }


    public void Fire()
    {
        StartCoroutine(MoveCoroutine());
    }
    public IEnumerator MoveCoroutine()
    {
        float totalTime = 0;
        float duration = 0.6f;
        bool isRightMove = false;
        while (true)
        {
            Vector3 moveVec = Vector2.zero;
            if (isHorizontalMove)
            {
                if (isRightMove)
                {
                    moveVec.x = moveXPerSec;
                }
                else
                {
                    moveVec.x = -moveXPerSec;
                }
            }
            moveVec.y = -moveDownPerSec;

            moveVec *= Time.deltaTime;
            // Translate works in local space here, so the object's rotation turns the zigzag.
            transform.Translate(moveVec);
            if (isHorizontalMove)
            {
                totalTime += Time.deltaTime;
                if (totalTime >= duration)
                {
                    // Subtracting rather than zeroing keeps the leftover time, e.g. 0.62 s leaves
                    // 0.02 s, so the 0.6 s swings do not drift.
                    totalTime -= duration;
                    isRightMove = !isRightMove;
                }
            }



            yield return null;
        }
    }
}
