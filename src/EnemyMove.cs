/*
 * Base movement component. Subclasses put their motion in an override of MoveCoroutine, and Enemy
 * starts and stops it through StartMove and StopMove.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class EnemyMove : MonoBehaviour, IEnemyMove
{
    public virtual IEnumerator MoveCoroutine()
    {
        yield return null;
    }

    public void StartMove()
    {
        // Starting by name is what lets StopMove stop the coroutine with the same string.
        StartCoroutine("MoveCoroutine");
    }

    public void StopMove()
    {
        StopCoroutine("MoveCoroutine");
    }

    //소환될때마다 세팅되어야할 것이 있으면 override해서 구현
    public virtual void SpawnSetting()
    {
    }
}
