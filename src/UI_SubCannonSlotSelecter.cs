/*
 * One entry in the sub cannon choice list. SetSubCannon fills its icon and name. Selecting shows
 * checkObj and tints the entry blue, unselecting reverses both, and pressing the entry selects it
 * and saves player data. All three return early for a cannon the player does not own, so greyed
 * entries keep their look.
 */
using UnityEngine;
using UnityEngine.UI;

public class UI_SubCannonSlotSelecter : MonoBehaviour 
{
    public UI_SubCannonSelecter mySelecter;
    public Button myButton;
    public Image iconImage;
    public Image myImage;
    public Text myText;
    public GameObject checkObj;
    public ESUBCANNON subcannonType;
    public bool isSelected = false;

    private void OnEnable()
    {
        // checkObj starts hidden each time the entry is enabled.
        checkObj.SetActive(false);
    }

    public void SetSubCannon(ESUBCANNON cannonType,Sprite iconSprite)
    {
        iconImage.sprite = iconSprite;
        // Sizes the icon to the sprite's own pixel dimensions.
        iconImage.SetNativeSize();
        subcannonType = cannonType;
        myText.text = PlayerInfo.Instance.GetSubCannonName(subcannonType);
    }

    /// <summary>
    /// 선택 을 해줍니다. 
    /// </summary>
    public void SetSelected()
    {
        if (!PlayerInfo.Instance.GetSubCannonHave(subcannonType))
            return;
        checkObj.SetActive(true);
        isSelected = true;
        myImage.color = myColor.GetColor(0, 170, 255);
    }

    /// <summary>
    /// 선택을 꺼줍니다.
    /// </summary>
    public void SetUnSelected()
    {
        if (!PlayerInfo.Instance.GetSubCannonHave(subcannonType))
            return;
        checkObj.SetActive(false);
        isSelected = false;
        myImage.color = Color.white;
    }
    
    /// <summary>
    /// 실제 버튼 누르면 해주는 함수
    /// </summary>
    public void ChooseThis()
    {
        if (!PlayerInfo.Instance.GetSubCannonHave(subcannonType))
            return;
        SetSelected();
        PlayerInfo.Instance.SaveData();
    }
}
