/*
 * Tracks which equip slots the dragged icon overlaps and highlights the nearest one. Trigger enter
 * and exit add and remove in both lists together, once per collider, and exit turns the leaving
 * slot's highlight off. Every physics step picks the closest overlapping slot into selectSlot, or
 * sets it to null when none overlap; selectSubType holds the type being carried.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class UI_AllPlaneDragSlot : MonoBehaviour 
{
    public UI_AllPlaneSelectSlot selectSlot;
    public ESUBCANNON selectSubType;

    public List<Collider2D> colList = new List<Collider2D>();
    public List<UI_AllPlaneSelectSlot> selectSlotList = new List<UI_AllPlaneSelectSlot>();

    private void OnTriggerEnter2D(Collider2D col)
    {
        if (!colList.Contains(col))
        {
            colList.Add(col);
            selectSlotList.Add(col.GetComponent<UI_AllPlaneSelectSlot>());
        }
    }

    private void OnTriggerExit2D(Collider2D col)
    {
        if (colList.Contains(col))
        {
            colList.Remove(col);
            UI_AllPlaneSelectSlot slot = col.GetComponent<UI_AllPlaneSelectSlot>();
            slot.SlotSelectOffTrigger();
            selectSlotList.Remove(slot);
            
        }
    }
    private void FixedUpdate()
    {
        // Squared distances are compared, so this starts far above any real one. With slots at
        // squared distances 4, 9, 1 in list order, the first is lit, the second turned off, then
        // the third beats 4 and takes over, leaving the nearest lit.
        float distance = 1000000000;
        if (selectSlotList.Count > 0)
        {
            foreach (var slot in selectSlotList)
            {
                Vector3 distanceV = transform.position - slot.transform.position;
                if (distanceV.sqrMagnitude < distance)
                {
                    distance = distanceV.sqrMagnitude;
                    if(selectSlot!=null)
                        selectSlot.SlotSelectOffTrigger();
                    selectSlot = slot;

                    selectSlot.SlotSelectOnTrigger();
                }
                else
                {
                    slot.SlotSelectOffTrigger();
                }
            }
        }
        else
        {
            selectSlot = null;
        }
    }
}
