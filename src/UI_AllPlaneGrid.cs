/*
 * Switches the plane grid back to slot mode. Every plane slot returns to opening its upgrade view
 * with its button enabled, each equip slot's button is rewired to enter selection mode for its own
 * number with its cancel button hidden, and then the slots are refreshed.
 */
using DG.Tweening;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public partial class UI_AllPlaneGrid : MonoBehaviour 
{ 
    #region 변수
    public GameObject planeSlotSrc;
    public UI_AllPlaneSelectSlot[] planeSelectSlots;
    public Transform[] blanksTrans;

    private UpgradeScene upgradeScene;
    [SerializeField]
    private GameObject slot3Obj;
    [SerializeField]
    private GameObject slot3InActiveObj;
    public List<UI_AllPlaneSlot> slotList = new List<UI_AllPlaneSlot>();
    public int selectedSlotNum = -1;
    #endregion
    #region 함수
    #region 유니티 함수
    /// <summary>
    /// Waits one frame before running SelectedCheck.
    /// </summary>
    private IEnumerator EnableNextFrame()
    {
        yield return null;
        SelectedCheck();
    }
    #endregion

    #region 버튼 함수
    /// <summary>
    /// Slot Mode (기본 모드)
    /// </summary>
    public void SelectedModeOff()
    {
        AudioManager.PlayButtonClick();
        foreach (UI_AllPlaneSlot slot in slotList)
        {
            slot.SelectedModeOff(true);
        }
        foreach (UI_AllPlaneSelectSlot selectSlot in planeSelectSlots)
        {
            selectSlot.myButton.onClick.RemoveAllListeners();
            // The foreach variable is fresh on each pass, so each listener reads its own slot's
            // myNum when clicked.
            selectSlot.myButton.onClick.AddListener(()=>SelectedModeOn(selectSlot.myNum));
            selectSlot.cancelButton.SetActive(false);
        }

        SlotRefresh();
    }
    /// <summary>
    /// selectedSlotNum must be a valid index into planeSelectSlots; its starting -1 is not.
    /// </summary>
    private void SelectedSlotModeOn()
    {
        SelectedModeOn(planeSelectSlots[selectedSlotNum].myNum);
    }
    #endregion
    #endregion
}
