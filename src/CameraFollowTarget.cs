using UnityEngine;
using DG.Tweening;

/// <summary>
/// On the main camera: follows the target upward only, never down. Bosses stop it and move it
/// so the boss sits near the top of the screen.
/// </summary>
public class CameraFollowTarget : MonoBehaviour
{
    public Transform target;
    public float offsetY = 1f;          // 타겟이 카메라 중심보다 이만큼 위로 가면 따라 올라감
    public float bossOffsetY = 2f;      // 보스전에서 보스가 카메라 중심보다 위에 있는 거리

    public float moveUpDelta { get; private set; } // 마지막 물리 스텝에 올라간 거리
    public bool isStop { get; private set; }

    void FixedUpdate()
    {
        moveUpDelta = 0f;
        if (isStop || target == null)
        {
            return;
        }

        Vector3 pos = transform.position;
        float targetY = target.position.y - offsetY;
        if (targetY > pos.y)
        {
            moveUpDelta = targetY - pos.y;
            pos.y = targetY;
            transform.position = pos;
        }
    }

    public void Reset()
    {
        transform.DOKill();
        isStop = false;
        moveUpDelta = 0f;
    }

    public void CameraFollowStop()
    {
        isStop = true;
        moveUpDelta = 0f;
    }

    public void CameraFollowStart()
    {
        isStop = false;
    }

    // 보스가 화면 위쪽에 오도록 카메라를 옮김
    public void CameraPositionBossSetting(float bossY)
    {
        Vector3 pos = transform.position;
        transform.DOMove(new Vector3(pos.x, bossY - bossOffsetY, pos.z), 1f);
    }
}
