/*
 * Base for boss skills. It caches the transform and guarantees a child named FireTrans to fire
 * from. BossSkillStart and BossSkillStop wrap a subclass coroutine between overridable Before
 * hooks.
 */
using UnityEngine;
using System.Collections;

public class BossSkill : MonoBehaviour
{
    [HideInInspector]
    public Transform transform;
    [SerializeField]
    protected Transform fireTransform;
    protected float totalTime;
    protected float intervalTime;

    protected virtual void Awake()
    {
        transform = GetComponent<Transform>();

        fireTransform = transform.FindChild("FireTrans");
        // When no FireTrans child exists, one is created at the skill's own position and rotation
        // and parented to it, so fireTransform is set after Awake.
        if (fireTransform == null)
        {
            fireTransform = new GameObject("FireTrans").transform;
            fireTransform.position = transform.position;
            fireTransform.rotation = transform.rotation;
            fireTransform.SetParent(transform);
        }
    }

    public virtual void BossSkillStart()
    {
        BossSkillStartBefore();

        // The coroutine is started by name so that the StopCoroutine call with the same string can
        // stop it.
        StartCoroutine("SkillCoroutine");
    }

    public virtual void BossSkillStop()
    {
        BossSkillStopBefore();

        StopCoroutine("SkillCoroutine");
    }

    protected virtual void BossSkillStartBefore()
    {
    }

    protected virtual void BossSkillStopBefore()
    {
    }

    protected virtual IEnumerator SkillCoroutine()
    {
        yield return null;
    }
}
