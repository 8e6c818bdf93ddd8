/*
 * Controls a boss's entry and death. As the boss descends, CheckPosY compares its height with the
 * camera. At 5 units above the camera it starts every BossSkill on the object once and stops
 * camera following; at 2 units it stops watching. Die creates the death particle, and
 * DieAnimationSync plays two sounds against its animation before deactivating the boss. Each
 * deactivation after the first clears the player's boss-entry flag and resumes camera following.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class EnemyBoss : MonoBehaviour
{
    [HideInInspector]
    public Transform transform;
    /// <summary>
    /// Every BossSkill component on the same object, gathered once in Awake.
    /// </summary>
    private BossSkill[] bossSkill;

    public GameObject bossDieParticle;
    private Animator dieParticleAnim;

    private void Awake()
    {
        transform = GetComponent<Transform>();
        bossSkill = GetComponents<BossSkill>();

        if (bossDieParticle == null)
        {
            // Falls back to the prefab under Resources when nothing is assigned in the Inspector.
            bossDieParticle = Resources.Load<GameObject>("Prefabs/Particles/BossDieParticle");
        }
    }

    private void OnEnable()
    {
        StartCoroutine(CheckPosY());
    }

    //코루틴 이용하여 y값 체크후 특정 y 높이 내려오면 스킬 실행
    IEnumerator CheckPosY()
    {
        // Checks once per fixed update rather than once per rendered frame.
        WaitForFixedUpdate wait = new WaitForFixedUpdate();

        yield return null;

        Camera cam = Camera.main;
        Transform camTrans = cam.transform;

        var once = true;
        while (true)
        {
            // Compares world y, not screen space. With the camera at y = 0, the skills start when
            // the boss reaches y ≤ 5, and the watch ends at y ≤ 2.
            if (transform.position.y <= camTrans.position.y + 5f)
            {
                // once prevents restarting the skills and camera setup on the frames between the
                // 5-unit and 2-unit thresholds.
                if (once)
                {
                    foreach (var skill in bossSkill)
                    {
                        skill.BossSkillStart();
                    }

                    once = false;

                    // Follow stopped here is only restarted in OnDisable.
                    GameManager.Instance.cameraFollow.CameraFollowStop();

                    GameManager.Instance.cameraFollow.CameraPositionBossSetting(transform.position.y);
                }
            }

            if (transform.position.y <= camTrans.position.y + 2f)
            {
                break;
            }

            yield return wait;
        }
    }

    public void Die()
    {
        dieParticleAnim = Instantiate(bossDieParticle, transform.position, Quaternion.identity).GetComponent<Animator>();
        StartCoroutine(DieAnimationSync());
    }

    /// <summary>
    /// The first OnDisable is ignored. Every later deactivation counts as the boss leaving and
    /// restores the player and camera state.
    /// </summary>
    private bool firstDisable = true;

    private void OnDisable()
    {
        if (firstDisable)
        {
            firstDisable = false;
        }
        else
        {
            if (GameManager.Instance.player)
            {
                //플레이어 보스 진입 여부 false로 바꿈
                SubmarineCollision subCollision = GameManager.Instance.player.GetComponent<SubmarineCollision>();

                if (subCollision)
                {
                    subCollision.isTriggerBossEnter = false;
                }
            }

            GameManager.Instance.cameraFollow.CameraFollowStart();
        }
    }

    IEnumerator DieAnimationSync()
    {
        bool soundFirst = false;
        bool soundSecond = false;

        yield return null;

        while (true)
        {
            // A destroyed particle object compares equal to null in Unity, so the loop then ends
            // without deactivating the boss.
            if (dieParticleAnim)
            {
                var animState = dieParticleAnim.GetCurrentAnimatorStateInfo(0);

                if(soundFirst == false)
                {
                    AudioManager.Instance.PlaySFX("enemy_boss_die_s"); //뻥-뻥

                    soundFirst = true;
                }

                if (soundSecond == false)
                {
                    // The second sound plays at 60 percent of the particle animation and the boss
                    // is deactivated at 65 percent. This check runs first in each frame, so the
                    // sound still plays if one frame jumps past both marks.
                    if (animState.normalizedTime >= 0.6f)
                    {
                        AudioManager.Instance.PlaySFX("enemy_boss_die_e"); //쾅

                        soundSecond = true;
                    }
                }

                if (animState.normalizedTime >= 0.65f)
                {
                    // Deactivating stops this coroutine and runs OnDisable's camera and player
                    // reset.
                    gameObject.SetActive(false);
                }
            }
            else
            {
                break;
            }

            yield return null;
        }
    }
}
