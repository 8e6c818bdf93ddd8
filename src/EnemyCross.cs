/*
 * Runs a cross of EnemyDirect children. Fire re-centres and re-arms each child, then grows and
 * spins the cross. Half a second after the spin ends, every child is sent moving along its own
 * downward axis. WaitAllInActive then waits until every child is deactivated and turns the cross
 * off. Child colliders stay off from OnEnable until Fire, so idle arms cannot hit anything.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;
public class EnemyCross : MonoBehaviour
{
    EnemyDirect[] enemyDirects;
    void Awake()
    {
        enemyDirects = GetComponentsInChildren<EnemyDirect>();
    }
    void OnEnable()
    {
        StartCoroutine(EnableNextFrame());
        foreach(var direc in enemyDirects)
        {
            if(direc.collider2D != null)
            {
                direc.collider2D.enabled = false;
            }
        }
    }
    void OnDisable()
    {
        // Kills the scale and spin tweens so the spin's OnComplete cannot start SpawnCorou after
        // the cross is switched off.
        transform.DOKill();
    }
    IEnumerator EnableNextFrame()
    {
        yield return null;
    }
    IEnumerator SpawnCorou()
    {
        yield return new WaitForSeconds(0.5f);
        for(int i = 0; i < enemyDirects.Length; i++)
        {
            enemyDirects[i].moveSpeed = 2f;
            // Each child's -up follows its own rotation, so after the spin the arms fly off in
            // different directions.
            enemyDirects[i].JustFire(-enemyDirects[i].transform.up);
        }
        StartCoroutine(WaitAllInActive());
    }
    public void Fire()
    {
        foreach(var direc in enemyDirects)
        {
            if(direc.collider2D != null)
            {
                direc.collider2D.enabled = true;
            }
        }
        for(int i = 0; i < enemyDirects.Length; i++)
        {

            if(!enemyDirects[i].gameObject.activeSelf)
            {
                enemyDirects[i].gameObject.SetActive(true);
            }
            enemyDirects[i].transform.localPosition = Vector3.zero;
            // Child i is turned by i*90 degrees, e.g. children 0 to 3 face 0, 90, 180 and 270.
            enemyDirects[i].transform.localRotation = Quaternion.Euler(0,0,i * 90f);
            enemyDirects[i].transform.localScale = Vector3.one;
        }
        transform.localScale = Vector3.zero;
        transform.DOScale(1, 0.6f);
        // The spin ends at a random Z angle between 180 and 540 degrees, so each launch leaves the
        // arms facing a different way.
        transform.DORotate(new Vector3(0,0,Random.Range(180f,540f)),0.8f,RotateMode.FastBeyond360).SetEase(Ease.OutBack)
        .OnComplete(()=>{
          StartCoroutine(SpawnCorou());  
        });

            
    }
    IEnumerator WaitAllInActive()
    {
        int count =0;
        while(count < enemyDirects.Length)
        {
            yield return new WaitUntil(()=>{
                return !enemyDirects[count].gameObject.activeSelf;
            });
            count++;
        }
        gameObject.SetActive(false);
    }
}
