/*
 * Each physics step moves the enemy straight toward the submarine at movePerSec, e.g. 3 × 0.02 =
 * 0.06 units for a 0.02 s step.
 */
using System.Collections;
using UnityEngine;

public class EnemyFollow : EnemyMove
{
    bool isSubmarineMove = false;
    public float movePerSec = 3f;

    public override IEnumerator MoveCoroutine()
    {
        WaitForFixedUpdate wait = new WaitForFixedUpdate();
        Transform submarineTrans = Submarine.Instance.transform;
        // Calc Next Pos
        while (true)
        {
            Vector3 distVec3 = submarineTrans.position - transform.position;
            transform.Translate(distVec3.normalized * movePerSec * Time.fixedDeltaTime);
            yield return wait;
        }
    }
}
