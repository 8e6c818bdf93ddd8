/*
 * Moves one enemy in a straight line. Fire grows it in and then starts moving; JustFire, which
 * EnemyCross uses, starts moving at once. OnEnable resets it to zero scale, and one frame later
 * its particle colour is taken from EnemySpawnManager's current colour.
 */
using System.Collections;
using UnityEngine;
using DG.Tweening;

public class EnemyDirect : MonoBehaviour
{
    [HideInInspector]
    public Transform transform;
    public Collider2D collider2D;
    private RotateZ rotZ;
    private ParticleSystem ps;
    private Vector3 MoveDir = Vector3.one;
    /// <summary>
    /// World units per second; EnemyCross sets it to 2 before calling JustFire.
    /// </summary>
    public float moveSpeed = 2.5f;
    void Awake()
    {
        transform = GetComponent<Transform>();
        rotZ = GetComponent<RotateZ>();
        collider2D = GetComponentInChildren<Collider2D>();
        ps = GetComponentInChildren<ParticleSystem>();
    }
    private void OnEnable()
    {
        transform.localRotation = Quaternion.identity;
        transform.localScale = Vector3.zero;

        StartCoroutine(EnableNextFrame());
    }
    IEnumerator EnableNextFrame()
    {
        yield return null;
        if (ps)
        {
            ps.startColor = EnemySpawnManager.Instance.currColor;
        }
    }
    public void Fire(Vector3 dir)
    {
        transform.DOScale(1, 0.4f).OnComplete(()=>{
            StartCoroutine(Move());
        });
        MoveDir = dir;
        // Points -up along the move direction, e.g. for dir (0,-1,0) the enemy's up becomes
        // (0,1,0).
        transform.up = -dir;
    }
    public void JustFire(Vector3 dir)
    {
        MoveDir = dir;
        // A coroutine can only start on an active object, so an inactive enemy just stores the
        // direction.
        if (gameObject.activeSelf)
        {
            StartCoroutine(Move());
        }
    }
    /// <summary>
    /// Moves along MoveDir in world space, whatever way the enemy is turned.
    /// </summary>
    IEnumerator Move()
    {
        while (true)
        {
            transform.Translate(MoveDir * moveSpeed * Time.deltaTime, Space.World);
            yield return null;
        }
    }

}
