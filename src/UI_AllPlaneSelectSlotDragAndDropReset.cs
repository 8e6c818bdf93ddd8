public partial class UI_AllPlaneSelectSlotDragAndDrop
{
    /// <summary>
    /// 손을 뗄 때: 아이콘 아래 다른 장착 슬롯이 있으면 그 슬롯과 바꾸고, 포인터를 놓는다.
    /// </summary>
    private void Reset()
    {
        UIManager.Instance.planeGrid.DropDragSlot(slot.myCannonType);
        pointerID = -99;
    }
}
