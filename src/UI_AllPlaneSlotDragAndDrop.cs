/*
 * Lets an owned entry in the all-cannon grid be dragged onto equip slots. Pressing claims the
 * pointer only if the player owns this cannon. The shared drag icon gets this cannon's sprite and
 * type on the first drag event rather than on press, and then follows the finger in canvas units.
 * Releasing the same pointer calls Reset.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public partial class UI_AllPlaneSlotDragAndDrop : MonoBehaviour, IDragHandler, IPointerDownHandler, IPointerUpHandler
{
    private UI_AllPlaneSlot slot;
    private Camera UICamera;
    private Canvas rootCanvas;
    int pointerID = -99;
    /// <summary>
    /// Set to false on the first drag event, so the icon's sprite and type are written that once
    /// and not on every move.
    /// </summary>
    bool isOnce = true;
    private Vector2 canvasRect;
    private RectTransform rectDragSlot;
    private void Awake()
    {
        slot=GetComponent<UI_AllPlaneSlot>();
        UICamera = GetComponentInParent<Camera>();
        rootCanvas = GetComponentInParent<Canvas>();
        canvasRect = new Vector2((rootCanvas.transform as RectTransform).sizeDelta.x, (rootCanvas.transform as RectTransform).sizeDelta.y);
    }
    void OnEnable()
    {
        rectDragSlot = UIManager.Instance.dragSlot.transform as RectTransform;
    }
    public void OnPointerDown(PointerEventData eventData)
    {
        if (pointerID != -99)
            return;
        if (!PlayerInfo.Instance.GetSubCannonHave(slot.myCannonType))
            return;
        AudioManager.Instance.PlaySFX("ui_equip");
        pointerID = eventData.pointerId;
    }
    public void OnDrag(PointerEventData eventData)
    {
        if (pointerID != eventData.pointerId)
            return;
        if (isOnce)
        {
            isOnce = false;
            UIManager.Instance.dragSlot.sprite = PlayerInfo.Instance.GetSubCannonIconSprite(slot.myCannonType);
            UIManager.Instance.dragSlot.color = Color.white;
            UIManager.Instance.dragSlot.GetComponent<UI_AllPlaneDragSlot>().selectSubType = slot.myCannonType;
        }

        if (rectDragSlot != null)
        {
            Vector2 movePos;
           movePos= UICamera.ScreenToViewportPoint(eventData.position);
            // The viewport point, 0 to 1, is scaled by the canvas size: viewport (0.5, 0.5) on an
            // 800 by 600 canvas gives (400, 300) from the lower-left anchor.
            Vector3 dragPos = new Vector3((movePos.x * canvasRect.x), (movePos.y * canvasRect.y), 0);
            rectDragSlot.anchoredPosition3D = dragPos;
        }
    }

    public void OnPointerUp(PointerEventData eventData)
    {
        if (pointerID != eventData.pointerId)
            return;

        Reset();
    }


}
