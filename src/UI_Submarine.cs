/*
 * Shows the icon of the sub cannon chosen in the linked UpgradeScene. The icon refreshes on every
 * enable or when RefreshSubCannon is called; the child status components are collected once in
 * Awake.
 */
using UnityEngine;
using UnityEngine.UI;

public class UI_Submarine : MonoBehaviour 
{
    private UI_SubCannonStatus[] subcannons;

    [SerializeField]
    private UpgradeScene upgradeScene;
    [SerializeField]
    private Image cannonImage;



    void Awake()
    {
        subcannons = GetComponentsInChildren<UI_SubCannonStatus>();
    }

    void OnEnable()
    {
        RefreshSubCannon();
    }

    public void RefreshSubCannon()
    {
        Sprite iconSprite = PlayerInfo.Instance.GetSubCannonIconSprite(upgradeScene.selectedSubCannon);
        cannonImage.sprite = iconSprite;
    }

}
