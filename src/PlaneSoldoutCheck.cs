/*
 * Shop slot for one sub-cannon plane. Awake finds the slot's icon, button and texts under the
 * child "bg", wires the button to a purchase request through UIManager, and stores the button's
 * initial caption as the price. SoldCheck then restyles the slot from whether the player owns that
 * cannon. An owned cannon greys the slot out and disables its button. A cannon not owned gets the
 * stored price text and bright colors back.
 */
using UnityEngine;
using UnityEngine.UI;

public class PlaneSoldoutCheck : MonoBehaviour
{
    public Image iconImg;
    public Button myBtn;
    public Text btnText;
    public Text getText;
    public Text nameText;
    public Image outlineImg;

    public ESUBCANNON myCannonType;

    /// <summary>
    /// Holds the caption captured in Awake, which SoldCheck puts back when the cannon is not owned;
    /// it stays empty if no button text was found.
    /// </summary>
    private string prevPriceText = string.Empty;

    private void Awake()
    {
        // Lookups by child name: a missing named child leaves that field as it was set in the
        // Inspector.
        var bgTrans = transform.FindChild("bg");
        if (bgTrans != null)
        {
            var iconSlotTrans = bgTrans.FindChild("icon_slot");
            if (iconSlotTrans != null)
            {
                var imageTrans = iconSlotTrans.FindChild("Image");
                if (imageTrans != null)
                {
                    iconImg = imageTrans.GetComponent<Image>();
                }
            }

            myBtn = GetComponentInChildren<Button>();
            if (myBtn != null)
            {
                myBtn.onClick.AddListener(BuyGetPlane);
                btnText = myBtn.GetComponentInChildren<Text>();

                if (btnText != null)
                {
                    // Captured once, before SoldCheck can overwrite the caption with "SOLD OUT",
                    // so the price can be restored later.
                    prevPriceText = btnText.text;
                }
            }

            var getTrans = bgTrans.FindChild("Get");
            var nameTrans = bgTrans.FindChild("Name");

            if (getTrans)
            {
                getText = getTrans.GetComponent<Text>();
            }
            if (nameTrans)
            {
                nameText = nameTrans.GetComponent<Text>();
            }

            outlineImg = bgTrans.GetComponent<Image>();
        }
    }

    /// <summary>
    /// Call whenever ownership may have changed; every element is null-checked, so a slot lacking
    /// some parts is still restyled in the rest.
    /// </summary>
    public void SoldCheck()
    {
        if (PlayerInfo.Instance.GetSubCannonHave(myCannonType) == true)
        {
            if (btnText)
            {
                btnText.text = "SOLD OUT";
                btnText.fontSize = 53;
                btnText.color = myColor.GetColor(83, 71, 0, 255);
            }
            if (getText)
            {
                getText.color = myColor.GetColor(83, 71, 0, 255);
            }
            if (nameText)
            {
                nameText.color = new Color(0.3f, 0.3f, 0.3f);
            }
            if (outlineImg)
            {
                outlineImg.color = new Color(0.3f, 0.3f, 0.3f);
            }
            if (myBtn)
            {
                // A disabled Button component does not raise onClick, so BuyGetPlane cannot be
                // reached for an owned cannon.
                myBtn.enabled = false;
                myBtn.targetGraphic.color = new Color(0.3f, 0.3f, 0.3f);
            }
            if (iconImg)
            {
                iconImg.color = new Color(0.3f, 0.3f, 0.3f);
            }
        }
        else
        {
            if (btnText)
            {
                btnText.text = prevPriceText;
                btnText.fontSize = 62;
                btnText.color = myColor.GetColor(255, 218, 0, 255);
            }
            if (getText)
            {
                getText.color = myColor.GetColor(255, 218, 0, 255);
            }
            if (nameText)
            {
                nameText.color = Color.white;
            }
            if (outlineImg)
            {
                outlineImg.color = myColor.GetColor(213, 213, 213, 255);
            }
            if (myBtn)
            {
                myBtn.enabled = true;
                myBtn.targetGraphic.color = Color.white;
            }
            if (iconImg)
            {
                iconImg.color = Color.white;
            }
        }
    }

    public void BuyGetPlane()
    {
        UIManager.Instance.BuyPlane(myCannonType);
    }

}
