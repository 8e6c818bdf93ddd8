/*
 * Base weapon for the player's cannons. FireStart runs a setup hook and then starts a per-frame
 * coroutine that builds up frame time and calls Fire once per interval; FireStop runs matching
 * hooks around stopping it. The default Fire takes a pooled projectile at the fire point and
 * launches it along the fire point's right axis. Subclasses change the damage, interval or
 * projectile setup, or replace Fire. OverFuelDisable stops firing and, after a delay, fades the
 * sprites out.
 */
using UnityEngine;
using System.Collections;
using DG.Tweening;


public class Cannon : MonoBehaviour
{
    [HideInInspector]
    public Transform transform;
    [SerializeField]
    protected Transform fireTrans;
    protected float fireTotalTime;
    [SerializeField]
    protected float fireIntervalTime = 0.02f;
    public float projectileLiveTime = 1.5f;
    public float damage = 1f;
    protected virtual void Awake()
    {
        transform = GetComponent<Transform>();

        // If no fire point is assigned in the Inspector, it is looked up as Model/FireTrans; if
        // either child is absent, fireTrans stays null.
        if (fireTrans == null)
        {
            var model = transform.FindChild("Model");
            if (model != null)
            {
                fireTrans = model.FindChild("FireTrans");
            }
        }
    }

    public virtual void FireStart()
    {
        // Stops every coroutine on this component, including any that subclasses started, so
        // repeated FireStart calls do not stack fire loops.
        StopAllCoroutines();
        FireStartBefore();

        // Unity cannot start a coroutine on an inactive object, so only the loop is skipped when
        // inactive; both hooks still run.
        if (gameObject.activeSelf)
            StartCoroutine("FireCoroutine");

        FireStartAfter();
    }

    protected virtual void FireStartBefore()
    {
    }

    protected virtual void FireStartAfter()
    {
    }

    public virtual void FireStop()
    {
        FireStopBefore();

        if (gameObject.activeSelf)
            StopCoroutine("FireCoroutine");

        FireStopAfter();
    }

    protected virtual void FireStopBefore()
    {

    }

    protected virtual void FireStopAfter()
    {
    }
    protected virtual IEnumerator FireCoroutine()
    {
        while (true)
        {
            fireTotalTime += Time.deltaTime;
            if (fireTotalTime >= fireIntervalTime)
            {
                // Keeps leftover time. With a 0.02 s interval and a 0.03 s frame, one shot fires
                // and 0.01 s carries over. At most one shot fires per frame, even when a frame
                // spans several intervals.
                fireTotalTime -= fireIntervalTime;
                Fire();
            }
            yield return null;
        }
    }

    protected virtual void Fire()
    {
        GameObject newObject;
        if (ObjectPoolManager.TryGetNextObject("Projectile", fireTrans.position, fireTrans.rotation, out newObject))
        {
            Projectile projectile = newObject.GetComponent<Projectile>();

            if (projectile != null)
            {
                projectile.Fire(fireTrans.right);
            }
        }
    }

    public virtual void OverFuelDisable()
    {
        FireStop();
        // Disappear is called by name after three seconds, which gives the stopped cannon time
        // before it fades.
        Invoke("Disappear", 3f);
    }

    protected virtual void Disappear()
    {
        SpriteRenderer[] sprs = GetComponentsInChildren<SpriteRenderer>();

        foreach (SpriteRenderer spr in sprs)
        {
            Color color = spr.color;
            color.a = 0f;
            // Tweens each child sprite's alpha to zero over 0.7 s while keeping its RGB.
            spr.DOColor(color, 0.7f);
        }
    }

    void SelfDestroy()
    {
        gameObject.SetActive(false);
    }
}
