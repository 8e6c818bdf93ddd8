/*
 * Holds an inspector-set array of sub cannon slots; enabling it runs no code.
 */
using UnityEngine;
using UnityEngine.UI;

public class UI_SubCannonGird : MonoBehaviour 
{
    public UI_SubCannonSlot[] slots;

    void OnEnable()
    {
    }
}
