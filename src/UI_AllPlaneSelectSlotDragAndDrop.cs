/*
 * Lets a filled equip slot be picked up by touch. Pressing puts this slot's cannon sprite on the
 * shared drag icon, tells its UI_AllPlaneDragSlot which type is carried, and places the icon under
 * the finger. Dragging moves it, and releasing the same pointer calls Reset. Empty slots cannot be
 * picked up, and only one pointer is followed at a time, with -99 meaning none.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using DG.Tweening;

public partial class UI_AllPlaneSelectSlotDragAndDrop : MonoBehaviour, IDragHandler, IPointerDownHandler, IPointerUpHandler
{
    private UI_AllPlaneSelectSlot slot;
    private Camera UICamera;
    private Canvas rootCanvas;
    int pointerID = -99;
    private Vector2 canvasRect;
    private RectTransform rectDragSlot;
    void Awake()
    {
        slot = GetComponent<UI_AllPlaneSelectSlot>();
        UICamera = GetComponentInParent<Camera>();
        rootCanvas = GetComponentInParent<Canvas>();
        // The canvas size is read once here and used to scale viewport positions into canvas
        // units.
        canvasRect = new Vector2((rootCanvas.transform as RectTransform).sizeDelta.x, (rootCanvas.transform as RectTransform).sizeDelta.y);
    }
    void OnEnable()
    {
        // Fetched from the shared UIManager each time this is enabled.
        rectDragSlot = UIManager.Instance.dragSlot.transform as RectTransform;
    }
    public void OnPointerDown(PointerEventData eventData)
    {
        if (pointerID != -99)
            return;
        if (slot.myCannonType == ESUBCANNON.NONE_END)
            return;

        AudioManager.Instance.PlaySFX("ui_equip");
        pointerID = eventData.pointerId;
        UIManager.Instance.dragSlot.sprite = PlayerInfo.Instance.GetSubCannonIconSprite(slot.myCannonType);
        UIManager.Instance.dragSlot.color = Color.white;
        Debug.Log(slot.myCannonType);
        UIManager.Instance.dragSlot.GetComponent<UI_AllPlaneDragSlot>().selectSubType = slot.myCannonType;

        if (rectDragSlot != null)
        {
            // The viewport point runs 0 to 1 across the UI camera, so scaling it by the canvas
            // size gives a canvas position measured from the lower-left corner. On a 1080 by 1920
            // canvas, viewport (0.5, 0.25) becomes (540, 480). This lines up with the finger only
            // when the drag icon is anchored at that corner.
            Vector2 movePos = UICamera.ScreenToViewportPoint(eventData.position);
            Vector3 dragPos = new Vector3((movePos.x * canvasRect.x), (movePos.y * canvasRect.y), 0);
            rectDragSlot.anchoredPosition3D = dragPos;
        }
    }
    public void OnDrag(PointerEventData eventData)
    {
        if (pointerID != eventData.pointerId)
            return;

            if (rectDragSlot != null)
        {
            Vector2 movePos;
            movePos = UICamera.ScreenToViewportPoint(eventData.position);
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
