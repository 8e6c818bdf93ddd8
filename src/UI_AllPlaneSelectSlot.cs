/*
 * One equip slot: it shows the icon of the sub cannon placed in it, and lights yellow while the
 * dragged icon is nearest to it, green otherwise.
 */
using UnityEngine;
using UnityEngine.UI;

public class UI_AllPlaneSelectSlot : MonoBehaviour 
{
    #region 변수
    public ESUBCANNON myCannonType;
    [SerializeField]
    private Image myImage;
    [SerializeField]
    private Image myImage2;
    [SerializeField]
    private Image iconImg;

    public Button myButton;
    public GameObject cancelButton;
    public int myNum;
    #endregion
    #region 함수
    public void SetSelectSlot(ESUBCANNON cannonType)
    {
        myCannonType = cannonType;
        iconImg.sprite = PlayerInfo.Instance.GetSubCannonIconSprite(myCannonType);
        // NONE_END marks an empty slot; the icon turns fully transparent instead of losing its
        // sprite.
        if (cannonType == ESUBCANNON.NONE_END)
            iconImg.color = new Color(1, 1, 1, 0f);
        else
            iconImg.color = Color.white;
    }

    private void OnEnable()
    {
        cancelButton.SetActive(false);
    }

    public void SlotSelectOnTrigger()
    {
        myImage.color = myColor.GetColor(255, 218, 0, 255);
        // The second image uses the same hue at alpha 51 of 255, a faint glow behind the first.
        myImage2.color = myColor.GetColor(255, 218, 0, 51);
    }

    public void SlotSelectOffTrigger()
    {
        myImage.color = myColor.GetColor(0, 255, 137, 255);
        myImage2.color = myColor.GetColor(0, 255, 137, 51);
    }
    #endregion
}
