/*
 * Dash weapon for the player's submarine. FireStart raises the submarine's maximum speed and push
 * force, marks it invincible, turns on particles, trails and a barrier, and starts the inherited
 * fire loop. FireStop restores fixed values and turns the effects off. Each Fire launches one
 * pooled blue projectile from every transform in fireTranss. A cooldown coroutine with its own
 * gauge can trigger a timed rush on the submarine, together with a timed burst of the same
 * effects.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using System.Collections.Generic;

public class RushCannon : Cannon
{
    Submarine player;
    float coolTime = 2f;
    float skillDuration = 1f;
    float totalTime;
    public ParticleSystem[] particleSystemss;
    public TrailRenderer[] particleTrails;
    public GameObject dashBarrier;
    public Image topImage;
    public Transform[] fireTranss;

    List<Vector3> fireErrorRange = new List<Vector3>();

    protected override void Awake()
    {
        base.Awake();
        player = GetComponentInParent<Submarine>();
    }

    void OnEnable()
    {
        // Resets the cooldown, stops the particles, hides the trails and barrier, and empties the
        // gauge, so a re-enabled cannon starts idle.
        totalTime = 0f;
        foreach (var particle in particleSystemss)
        {
            particle.Stop();
        }
        foreach (var particle in particleTrails)
        {
            particle.enabled = false;
        }
        dashBarrier.SetActive(false);
        topImage.fillAmount = 0f;
    }

    protected override void FireStartBefore()
    {
        damage = PlayerInfo.Instance.GetSubCannonDamage(ESUBCANNON.RUSH);
    }

    /// <summary>
    /// Replaces the base FireStart without calling it, so neither StopAllCoroutines nor
    /// FireStartAfter runs here.
    /// </summary>
    public override void FireStart()
    {
        FireStartBefore();
        player.isRushInvincible = true;
        player.maxSpeed = 7f;
        player.addForcePower = 300;
        foreach(var particle in particleSystemss)
        {
            particle.Play();
        }
        foreach (var particle in particleTrails)
        {
            particle.enabled = true;
        }
        if (gameObject.activeSelf)
            StartCoroutine("FireCoroutine");
        dashBarrier.SetActive(true);
    }

    public override void FireStop()
    {
        // Restores fixed values of 1.8 and 100 rather than values saved at FireStart.
        player.maxSpeed = 1.8f;
        player.addForcePower = 100;
        player.isRushInvincible = false;
        foreach (var particle in particleSystemss)
        {
            particle.Stop();
        }
        foreach (var particle in particleTrails)
        {
            particle.enabled = false;
        }
        if (gameObject.activeSelf)
            StopCoroutine("FireCoroutine");
        dashBarrier.SetActive(false);
    }

    protected override void Fire()
    {
        GameObject newObject;
        // Fires one projectile per listed transform each interval, so the shots per interval equal
        // the length of fireTranss.
        foreach (var fireTrans in fireTranss)
        {
            if (ObjectPoolManager.TryGetNextObject("Projectile", fireTrans.position, fireTrans.rotation, out newObject))
            {
                Projectile projectile = newObject.GetComponent<Projectile>();

                if (projectile != null)
                {
                    projectile.spriteRenderer.color = myColor.GetColor(0, 128, 255, 255);
                    projectile.moveSpeedPerSec = 2.5f;
                    projectile.SetTimer(projectileLiveTime);
                    projectile.damage = damage;
                    // Launches along the negative of each fire transform's up axis, not along its
                    // right axis as the base class does.
                    projectile.Fire(-fireTrans.up);
                }
            }
        }
    }

    /// <summary>
    /// Cooldown loop: it fills the gauge over coolTime, then starts the submarine's rush for
    /// skillDuration, shows the effects and waits out the rush before it counts again. With a 2 s
    /// cooldown and a 1 s rush, a rush begins about every 3 s.
    /// </summary>
    IEnumerator RushCoolTime()
    {
        while (true)
        {
            totalTime += Time.deltaTime;
            topImage.fillAmount = totalTime / coolTime;
            if (totalTime >= coolTime)
            {
                // Without a submarine parent there is no rush and no sound, but the effects still
                // play and the timer still resets.
                if (player != null)
                {
                    player.RushOn(skillDuration);
                    AudioManager.Instance.PlaySFX("cannon_rush");
                }
                totalTime = 0f;
                StartCoroutine(WaitParticle());
                // Zeroing totalTime before and after this wait keeps the gauge from counting
                // during the rush.
                yield return new WaitForSeconds(skillDuration);
                totalTime = 0f;
            }
            yield return null;
        }
    }

    /// <summary>
    /// Shows the dash effects for skillDuration and then hides them. It runs as a separate
    /// coroutine, so the cooldown loop waits in parallel.
    /// </summary>
    IEnumerator WaitParticle()
    {
        foreach (var particle in particleSystemss)
        {
            particle.Play();
        }
        foreach (var particle in particleTrails)
        {
            particle.enabled = true;
        }
        dashBarrier.SetActive(true);
        totalTime = 0f;
        topImage.fillAmount = 0f;
        yield return new WaitForSeconds(skillDuration);
        foreach(var particle in particleSystemss)
        {
            particle.Stop();
        }
        foreach (var particle in particleTrails)
        {
            particle.enabled = false;
        }
        dashBarrier.SetActive(false);
        totalTime = 0f;
    }
}
