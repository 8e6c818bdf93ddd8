public partial class UI_AllPlaneSlotDragAndDrop
{
    /// <summary>
    /// 손을 뗄 때: 드래그했으면 아이콘 아래 장착 슬롯에 이 함재기를 넣고, 포인터를 놓는다.
    /// </summary>
    private void Reset()
    {
        slot.planeGrid.DropDragSlot(isOnce ? ESUBCANNON.NONE_END : slot.myCannonType);
        pointerID = -99;
        isOnce = true;
    }
}
