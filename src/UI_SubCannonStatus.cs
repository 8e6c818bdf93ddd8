/*
 * Clicking shows this sub cannon type's upgrade details in the parent UpgradeScene, found once in
 * Awake, and then calls Select.
 */
using UnityEngine;
using UnityEngine.UI;

public class UI_SubCannonStatus : MonoBehaviour 
{
    public ESUBCANNON cannontype;
    private UpgradeScene upgradeScene;
    void Awake()
    {
        upgradeScene = GetComponentInParent<UpgradeScene>();
    }
    public void Click()
    {
        upgradeScene.SetUpgradeInfomation(cannontype);
        Select();
    }
    public void Select()
    {
    }
}
