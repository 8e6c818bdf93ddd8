using UnityEngine;
using UnityEngine.UI;

public partial class UI_AllPlaneGrid
{
    /// <summary>
    /// 처음 켜질 때 함재기 슬롯(0~11)을 blanksTrans에 하나씩 만들고, 켜질 때마다 기본 모드로 등장.
    /// </summary>
    private void OnEnable()
    {
        if (slotList.Count == 0)
        {
            upgradeScene = GetComponentInParent<UpgradeScene>();
            for (int i = 0; i < (int)ESUBCANNON.NONE_END; i++)
            {
                GameObject slotObj = Instantiate(planeSlotSrc, blanksTrans[i].position, Quaternion.identity, blanksTrans[i]);
                UI_AllPlaneSlot slot = slotObj.GetComponent<UI_AllPlaneSlot>();
                slot.planeGrid = this;
                slot.upgradeScene = upgradeScene;
                slot.SetPlane((ESUBCANNON)i);
                slotList.Add(slot);
            }
        }
        SelectedModeOff();
        for (int i = 0; i < slotList.Count; i++)
        {
            slotList[i].On(0.3f + 0.05f * i);
        }
        StartCoroutine(EnableNextFrame());
    }

    // 장착된 함재기 슬롯에 장착 표시
    public void SelectedCheck()
    {
        foreach (UI_AllPlaneSlot slot in slotList)
        {
            if (GetSelectSlot(slot.myCannonType) != null)
                slot.ThisSelect();
            else
                slot.ThisUnSelect();
        }
    }

    // 장착 슬롯을 눌렀을 때: 가진 함재기를 누르면 이 슬롯에 장착, 이 슬롯의 함재기를 누르면 해제
    public void SelectedModeOn(int num)
    {
        AudioManager.PlayButtonClick();
        ESUBCANNON selectedType = ESUBCANNON.NONE_END;
        for (int i = 0; i < planeSelectSlots.Length; i++)
        {
            bool isSelected = planeSelectSlots[i].myNum == num;
            planeSelectSlots[i].cancelButton.SetActive(isSelected);
            if (isSelected)
            {
                selectedSlotNum = i;
                selectedType = planeSelectSlots[i].myCannonType;
                planeSelectSlots[i].SlotSelectOnTrigger();
            }
            else
            {
                planeSelectSlots[i].SlotSelectOffTrigger();
            }
        }
        foreach (UI_AllPlaneSlot slot in slotList)
        {
            if (!PlayerInfo.Instance.GetSubCannonHave(slot.myCannonType))
                slot.SelectedModeOff(false);
            else if (slot.myCannonType == selectedType)
                slot.EquipCancelModeOn();
            else
                slot.SelectedModeOn();
        }
    }

    // 장착 슬롯들을 저장된 장착 정보로 (잠긴 슬롯, 가지지 않은 함재기는 빈 슬롯)
    public void SlotRefresh()
    {
        MySaveData data = PlayerInfo.Instance.myData;
        foreach (UI_AllPlaneSelectSlot selectSlot in planeSelectSlots)
        {
            ESUBCANNON type = data.subEquip[selectSlot.myNum];
            if (selectSlot.myNum >= data.subCanEquipCount || !PlayerInfo.Instance.GetSubCannonHave(type))
            {
                type = ESUBCANNON.NONE_END;
            }
            selectSlot.SetSelectSlot(type);
            selectSlot.SlotSelectOffTrigger();
        }
        slot3Obj.SetActive(data.subCanEquipCount > 3);
        slot3InActiveObj.SetActive(data.subCanEquipCount <= 3);

        foreach (UI_AllPlaneSlot slot in slotList)
        {
            slot.ThisHaveCheck();
        }
        SelectedCheck();
    }

    public void Select(UI_AllPlaneSlot slot)
    {
        Equip(slot.myCannonType, planeSelectSlots[selectedSlotNum].myNum);
        SelectedModeOff();
    }

    public void UnSelect(UI_AllPlaneSlot slot)
    {
        ESUBCANNON[] subEquip = PlayerInfo.Instance.myData.subEquip;
        for (int i = 0; i < subEquip.Length; i++)
        {
            if (subEquip[i] == slot.myCannonType)
                subEquip[i] = ESUBCANNON.NONE_END;
        }
        PlayerInfo.Instance.SaveData();
        SelectedModeOff();
    }

    // 함재기를 num 번 슬롯에 넣는다. 다른 슬롯에 있던 것이면 두 슬롯을 바꾼다.
    public void Equip(ESUBCANNON type, int num)
    {
        ESUBCANNON[] subEquip = PlayerInfo.Instance.myData.subEquip;
        for (int i = 0; i < subEquip.Length; i++)
        {
            if (subEquip[i] == type)
                subEquip[i] = subEquip[num];
        }
        subEquip[num] = type;
        PlayerInfo.Instance.SaveData();
    }

    /// <summary>
    /// 드래그를 놓을 때: 드래그 아이콘 아래 장착 슬롯이 있으면 type을 거기 넣고, 아이콘을 치운다.
    /// </summary>
    public void DropDragSlot(ESUBCANNON type)
    {
        Image dragImage = UIManager.Instance.dragSlot;
        UI_AllPlaneSelectSlot target = dragImage.GetComponent<UI_AllPlaneDragSlot>().selectSlot;
        if (type != ESUBCANNON.NONE_END && target != null)
        {
            Equip(type, target.myNum);
            SelectedModeOff();
        }
        dragImage.color = new Color(1, 1, 1, 0);
        // 슬롯에서 멀리 치워서 다음 드래그 전에 대상이 비워지게
        (dragImage.transform as RectTransform).anchoredPosition3D = new Vector3(-10000, -10000, 0);
    }

    // type이 들어 있는 장착 슬롯 (없으면 null)
    private UI_AllPlaneSelectSlot GetSelectSlot(ESUBCANNON type)
    {
        foreach (UI_AllPlaneSelectSlot selectSlot in planeSelectSlots)
        {
            if (selectSlot.myCannonType == type)
                return selectSlot;
        }
        return null;
    }
}
