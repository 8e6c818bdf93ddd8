/*
 * Builds the list of sub cannon choices each time this is enabled and destroys the entries when it
 * is disabled. Owned types come first in enum order and can be pressed; the rest follow greyed out
 * with their buttons turned off. CheckOverlap then marks the entries whose types are among those
 * passed in and unmarks the rest.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class UI_SubCannonSelecter : MonoBehaviour
{
    public UI_SubCannonSlotSelecter[] mySlotSelecters;
    public GameObject slotObjSrc;
    public Transform contentTrans;
    public Transform blankTrans;
    private List<ESUBCANNON> dontHaveList = new List<ESUBCANNON>();
    

    private void OnEnable()
    {
       dontHaveList.Clear();
       
        // NONE_END doubles as the number of types. With NONE_END at 5 and types 1 and 3 owned, the
        // list order is 1, 3, 0, 2, 4.
        for (int i = 0; i < (int)ESUBCANNON.NONE_END; i++)
        {
            if (PlayerInfo.Instance.GetSubCannonHave((ESUBCANNON)i))
            {
                GameObject tempObj = Instantiate(slotObjSrc);
                if (tempObj != null)
                {
                    tempObj.transform.SetParent(contentTrans);
                    // SetParent keeps world scale by default, so the local scale is set back to
                    // one after parenting.
                    tempObj.transform.localScale = Vector3.one;
                    UI_SubCannonSlotSelecter tempSlot= tempObj.GetComponent<UI_SubCannonSlotSelecter>();
                    if (tempSlot)
                    {
                        tempSlot.SetSubCannon((ESUBCANNON)i, PlayerInfo.Instance.GetSubCannonIconSprite((ESUBCANNON)i));
                        tempSlot.mySelecter = this;
                    }
                }
            }
            else
            {
                dontHaveList.Add((ESUBCANNON)i);
            }
        }

        for (int i = 0; i < dontHaveList.Count; i++)
        {
            GameObject tempObj = Instantiate(slotObjSrc);
            if (tempObj != null)
            {
                tempObj.transform.SetParent(contentTrans);
                tempObj.transform.localScale = Vector3.one;
                UI_SubCannonSlotSelecter tempSlot = tempObj.GetComponent<UI_SubCannonSlotSelecter>();
                if (tempSlot)
                {
                    tempSlot.SetSubCannon(dontHaveList[i], PlayerInfo.Instance.GetSubCannonIconSprite(dontHaveList[i]));
                    tempSlot.mySelecter = this;
                    // The button is disabled and the icon, frame and text are tinted to 30 percent
                    // grey, which marks types the player does not own.
                    tempSlot.myButton.enabled = false;
                    tempSlot.iconImage.color = new Color(0.3f, 0.3f, 0.3f);
                    tempSlot.myImage.color = new Color(0.3f, 0.3f, 0.3f);
                    tempSlot.myText.color = new Color(0.3f, 0.3f, 0.3f);
                }
            }
        }
        // Gathered after creation so OnDisable and CheckOverlap reach the new entries; the blank
        // is then moved behind them so it stays last.
        mySlotSelecters = GetComponentsInChildren<UI_SubCannonSlotSelecter>();
        blankTrans.SetAsLastSibling();
    }

    private void OnDisable()
    {
        for (int i = 0; i < mySlotSelecters.Length; i++)
        {
            // Entries are destroyed so the next enable rebuilds them from current ownership.
            Destroy(mySlotSelecters[i].gameObject);
        }
    }

    public void CheckOverlap(params ESUBCANNON[] cannonType)
    {
        foreach (UI_SubCannonSlotSelecter slotSelecter in mySlotSelecters)
        {
            // Reads the first three arguments, so callers must pass at least three types.
            if (slotSelecter.subcannonType == cannonType[0]|| slotSelecter.subcannonType ==cannonType[1] || slotSelecter.subcannonType == cannonType[2])
            {
                slotSelecter.SetSelected();
            }
            else
            {
                slotSelecter.SetUnSelected();
            }
        }
    }
}
