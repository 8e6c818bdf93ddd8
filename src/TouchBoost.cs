/*
 * Turns one held touch into a continuous push on the player toward the touched world point.
 * Pressing claims the touch, calls FireStart and sets a first direction; dragging moves the target
 * point; each physics step recomputes the unit direction from the player and passes it to
 * AddForce, negated when isReverse is set. Releasing that touch, or TouchUp, calls FireStop and
 * clears the state, with -99 marking that no touch is held.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class TouchBoost : MonoBehaviour, IPointerDownHandler,  IDragHandler, IPointerUpHandler
{
    public Submarine player;

    private Camera mainCamera;
    /// <summary>
    /// Only the first touch is followed; OnPointerDown ignores new touches until this is back at
    /// -99.
    /// </summary>
    private int pointerId = -99;
    private Vector3 screenToWorldPosition = Vector3.zero;
    public Vector2 ControlDirNormalize { get; private set; }
    // -99 이면 터치 없음
    public int touchID { get { return pointerId; } }
    // 조작 반대로 (TempSettingPopup)
    public bool isReverse = false;

    private void Awake()
    {
        mainCamera = Camera.main;
    }

    //시작시
    public void OnPointerDown(PointerEventData eventData)
    {
        if (pointerId != -99)
            return;

        pointerId = eventData.pointerId;

        Vector2 pointerPosition = eventData.position;

        screenToWorldPosition = mainCamera.ScreenToWorldPoint(pointerPosition);
        // With a screen z of 0 the point comes back at the camera's depth, so z is cleared to keep
        // the direction in the player's plane.
        screenToWorldPosition.z = 0;

        // Set here too so the direction is valid before the next FixedUpdate runs.
        ControlDirNormalize = (screenToWorldPosition - player.transform.position).normalized;

        player.FireStart();
    }
    
    public void OnDrag(PointerEventData eventData)
    {
        if (eventData.pointerId != pointerId)
            return;
        Vector2 pointerPosition = eventData.position;
        // Z is not zeroed here, but the conversion to Vector2 in FixedUpdate drops it anyway.
        screenToWorldPosition = mainCamera.ScreenToWorldPoint(pointerPosition);
    }

    public void OnPointerUp(PointerEventData eventData)
    {
        if (eventData.pointerId != pointerId)
            return;

        player.FireStop();

        Reset();
    }

    // 잡고 있는 터치를 놓는다 (일시정지, 게임오버)
    public void TouchUp()
    {
        if (pointerId == -99)
            return;

        player.FireStop();

        Reset();
    }

    private void Reset()
    {
        pointerId = -99;
        screenToWorldPosition = Vector3.zero;
        ControlDirNormalize = Vector2.zero;
    }

    private void FixedUpdate()
    {
        if (pointerId == -99)
            return;

        // Recomputed every step because the player moves even while the finger is still. The 3D
        // difference is normalized before it is cut to 2D, so a leftover z can make this shorter
        // than 1; the second normalization below restores unit length.
        ControlDirNormalize = (screenToWorldPosition - player.transform.position).normalized;

        player.AddForce(isReverse ? -ControlDirNormalize.normalized : ControlDirNormalize.normalized);
    }
}
