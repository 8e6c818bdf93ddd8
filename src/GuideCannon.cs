/*
 * Guided-shot cannon. Damage is read from player data when firing starts. Each shot takes a pooled
 * guide projectile, gives it a four-second lifetime and that damage, and launches it in a random
 * direction from a wide preset fan.
 */
using System.Collections.Generic;
using UnityEngine;

public class GuideCannon : Cannon
{
    private List<Vector3> fireErrorRange = new List<Vector3>();
    protected override void Awake()
    {
        base.Awake();

        // Gives thirty directions from -30 to +28 degrees in 2-degree steps, twice as wide as the
        // fan in the other scatter cannons.
        for (int i = -30; i < 30; i += 2)
        {
            Vector3 dir = new Vector3(Mathf.Cos(i * Mathf.Deg2Rad), Mathf.Sin(i * Mathf.Deg2Rad), 0f);
            fireErrorRange.Add(dir);
        }
    }

    protected override void FireStartBefore()
    {
        damage = PlayerInfo.Instance.GetSubCannonDamage(ESUBCANNON.GUIDE);
    }
    protected override void Fire()
    {
        GameObject newObject;
        if (ObjectPoolManager.TryGetNextObject("ProjectileGuide", fireTrans.position, fireTrans.rotation, out newObject))
        {
            Projectile projectile = newObject.GetComponent<Projectile>();

            if (projectile != null)
            {
                int errorIndex = Random.Range(0, fireErrorRange.Count);
                Vector3 errorDir = fireTrans.TransformDirection(fireErrorRange[errorIndex]);
                projectile.SetTimer(4f);
                projectile.damage = damage;
                projectile.Fire(errorDir);
            }
        }
    }
}
