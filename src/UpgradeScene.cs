/*
 * Fills the detail panel for one sub cannon from PlayerInfo and lets the player buy it with coins.
 * UpgradeModeOn opens or closes the panel and refreshes its fields only when opening.
 * selectedSubCannon remembers the cannon on show, so the close and buy buttons act on it. A
 * purchase deducts the price and grants the cannon, then redraws this panel and the plane grid so
 * the cannon shows as owned.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Upgrade 화면의 함재기 상세 정보 (이름, 아이콘, 보유, 공격력, 연료)와 코인 구매.
/// </summary>
public class UpgradeScene : MonoBehaviour
{
    public ESUBCANNON selectedSubCannon = ESUBCANNON.NORMAL;

    [SerializeField]
    private GameObject upgradeInfoObj;
    [SerializeField]
    private Text nameText;
    [SerializeField]
    private Image iconImage;
    [SerializeField]
    private Text damageText;
    [SerializeField]
    private Text fuelText;
    [SerializeField]
    private Text priceText;
    [SerializeField]
    private GameObject haveObj;
    [SerializeField]
    private GameObject buyButtonObj;
    [SerializeField]
    private UI_Submarine uiSubmarine;

    //상세 정보 켜기/끄기
    public void UpgradeModeOn(bool isOn, ESUBCANNON subType)
    {
        AudioManager.PlayButtonClick();
        if (isOn)
        {
            SetUpgradeInfomation(subType);
        }
        upgradeInfoObj.SetActive(isOn);
    }

    //닫기 버튼
    public void UpgradeModeOff()
    {
        UpgradeModeOn(false, selectedSubCannon);
    }

    public void SetUpgradeInfomation(ESUBCANNON subType)
    {
        selectedSubCannon = subType;
        PlayerInfo info = PlayerInfo.Instance;
        bool isHave = info.GetSubCannonHave(subType);

        nameText.text = info.GetSubCannonName(subType);
        iconImage.sprite = info.GetSubCannonIconSprite(subType);
        damageText.text = info.GetSubCannonDamage(subType).ToString();
        fuelText.text = info.GetSubCannonFuel(subType).ToString();
        // N0 adds group separators and no decimals, so 12000 becomes 12,000 under an en-US
        // culture.
        priceText.text = info.GetCannonData(subType).buyPrice.ToString("N0");
        // Exactly one of the owned marker and the buy button is visible.
        haveObj.SetActive(isHave);
        buyButtonObj.SetActive(!isHave);

        uiSubmarine.RefreshSubCannon();
    }

    //구매 버튼: 코인이 buyPrice 이상일 때만
    public void BuySelectedSubCannon()
    {
        PlayerInfo info = PlayerInfo.Instance;
        int price = info.GetCannonData(selectedSubCannon).buyPrice;
        // Coins below the price only play the click sound and change nothing; coins equal to the
        // price are enough.
        if (info.myData.myCoin < price)
        {
            AudioManager.PlayButtonClick();
            return;
        }
        AudioManager.Instance.PlaySFX("ui_buy");
        info.AddCoin(-price, false);
        info.GetSubCannon(selectedSubCannon);

        SetUpgradeInfomation(selectedSubCannon);
        UIManager.Instance.planeGrid.SlotRefresh();
    }
}
