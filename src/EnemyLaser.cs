/*
 * Fire aims the emitter along dir, grows it in over 0.4 s and tweens a relative 360-degree Z turn.
 * When that turn ends, FireLaser takes an EnemyLaserObj from the object pool at the emitter's
 * position and rotation. The emitter then tweens a -360 turn and shrinks to zero over 0.4 s, and
 * it deactivates when the 0.5 s turn completes.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;
public class EnemyLaser : MonoBehaviour
{
    [HideInInspector]
    public Transform transform;
    private RotateZ rotZ;
    private Vector3 MoveDir = Vector3.one;
    void Awake()
    {
        transform = GetComponent<Transform>();
        rotZ = GetComponent<RotateZ>();
    }
    private void OnEnable()
    {
        transform.localRotation = Quaternion.identity;
        transform.localScale = Vector3.zero;
    }
    public void Fire(Vector3 dir)
    {
        transform.up = dir;
        transform.DOScale(1, 0.4f).OnComplete(()=>{
            transform.DORotate(new Vector3(0,0,360),0.5f, RotateMode.Fast).SetRelative(true).OnComplete(()=>{
                StartCoroutine(FireLaser());
            });
        });
    }
    IEnumerator FireLaser()
    {
        GameObject newObj = null;

        ObjectPoolManager.TryGetNextObject("EnemyLaserObj",transform.position, transform.rotation, out newObj);
        
        transform.DORotate(new Vector3(0,0,-360),0.5f, RotateMode.Fast).SetRelative(true).OnComplete(()=>{
            gameObject.SetActive(false);
        });
        
        transform.DOScale(0, 0.4f).SetEase(Ease.InBack);
        yield return null;
    }
}
