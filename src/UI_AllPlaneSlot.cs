/*
 * One entry in the grid of all sub cannons, with three button modes. By default the button opens
 * the upgrade view and the colours show ownership: green when owned, white with rockObj shown when
 * not. In select mode it pulses yellow and equips through the grid; in cancel mode it pulses red
 * and unequips. Every mode change clears the button's listeners before adding its own, so a click
 * runs one action. On fades and slides the entry in after a delay.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class UI_AllPlaneSlot : MonoBehaviour 
{
    #region 변수
    [SerializeField]
    private Image myImage;
    [SerializeField]
    private RectTransform myImagetrans;
    [SerializeField]
    private Image myImage2;

    [SerializeField]
    private Image myIconImg;
    [SerializeField]
    private Text myNameText;
    [SerializeField]
    private CanvasGroup myCanvasGroup;

    [SerializeField]
    private Transform planeModelTrans;
    [SerializeField]
    private GameObject equipdObj;
    [SerializeField]
    private GameObject rockObj;

    public Button myButton;
    public UpgradeScene upgradeScene;
    public UI_AllPlaneGrid planeGrid;
    public ESUBCANNON myCannonType;
    #endregion
    #region 함수
    #region Set
    public void SetPlane(ESUBCANNON type)
    {
        myCannonType = type;
        ThisHaveCheck();
        // With NONE_END the icon is hidden and the name text keeps whatever it already showed.
        if (type != ESUBCANNON.NONE_END)
        {
            myIconImg.sprite = PlayerInfo.Instance.GetSubCannonIconSprite(myCannonType);
            myIconImg.color = Color.white;
            myNameText.text = PlayerInfo.Instance.GetSubCannonName(myCannonType);
        }
        else
        {
            myIconImg.color = new Color(0, 0, 0, 0f);
        }
    }
    #endregion

    #region 버튼 Trigger
    public void UpgradeSceneOn()
    {
        upgradeScene.UpgradeModeOn(true, myCannonType);
    }
    public void ThisSelect()
    {
        equipdObj.SetActive(true);
    }
    public void ThisUnSelect()
    {
        equipdObj.SetActive(false);
    }

    public void ThisHaveCheck()
    {
        // Listeners are cleared first so repeated calls do not stack extra upgrade calls.
        myButton.onClick.RemoveAllListeners();
        myButton.onClick.AddListener(UpgradeSceneOn);


        if (PlayerInfo.Instance.GetSubCannonHave(myCannonType))
        {
            myImage.color = myColor.GetColor(0, 255, 157);
            myImage2.color = myColor.GetColor(0, 255, 157);
            rockObj.SetActive(false);

        }
        else
        {
            myImage.color =Color.white;
            myImage2.color = Color.white;
            rockObj.SetActive(true);

        }
    }
    #endregion

    #region 애니메이션 관련 함수
    private void OnEnable()
    {
        // Starts hidden and 45 units low so On can tween it into place; ThisHaveCheck then sets
        // rockObj by ownership.
        myCanvasGroup.alpha = 0;
        myImagetrans.anchoredPosition3D = new Vector3(0, -45, 0);
        rockObj.SetActive(false);

        equipdObj.SetActive(false);

        ThisHaveCheck();
    }
    private void OnDisable()
    {
        // Kills tweens whose target is this transform, such as the scale pulse, and resets the
        // scale so the entry does not come back mid-pulse.
        this.transform.DOKill();
        this.transform.localScale = Vector3.one;
    }

    /// <summary>
    /// On 애니메이션
    /// </summary>
    /// <param name="delayTime">애니메이션 기다리는 시간</param>
    public void On(float delayTime)
    {
        // Both tweens last 0.4 seconds and start after delayTime, so giving entries growing delays
        // makes them appear one after another.
        myImagetrans.DOAnchorPosY(0, 0.4f).SetDelay(delayTime);
        myCanvasGroup.DOFade(1, 0.4f).SetDelay(delayTime);
    }

    public void SelectedModeOn()
    {
        myButton.onClick.RemoveAllListeners();
        myButton.onClick.AddListener(EquipThisCannon);
        myImage.color = myColor.GetColor(255, 218, 0);
        myImage2.color = myColor.GetColor(255, 218, 0);

        // Any earlier pulse is stopped and the scale reset first, so pulses do not stack and each
        // starts from 1. The scale then swings between 1 and 1.1 every 0.25 seconds with no end,
        // since -1 loops repeats forever.
        this.transform.DOKill();
        this.transform.localScale = Vector3.one;
        transform.DOScale(1.1f, 0.25f).SetEase(Ease.OutCubic).SetLoops(-1,LoopType.Yoyo);
    }


    public void EquipCancelModeOn()
    {
        myButton.onClick.RemoveAllListeners();
        myButton.onClick.AddListener(EquipCancelThisCannon);
        myImage.color = myColor.GetColor(228, 18, 0);
        myImage2.color = myColor.GetColor(228, 18, 0);
        this.transform.DOKill();
        this.transform.localScale = Vector3.one;
        transform.DOScale(1.1f, 0.25f).SetEase(Ease.OutCubic).SetLoops(-1,LoopType.Yoyo);
    }

    /// <summary>
    /// isButtonOn decides whether the button reacts at all: a disabled button keeps its listener
    /// but ignores clicks. The colours and rockObj follow ownership as in ThisHaveCheck, and any
    /// pulse is stopped.
    /// </summary>
    public void SelectedModeOff(bool isButtonOn)
    {
        myButton.onClick.RemoveAllListeners();
        myButton.onClick.AddListener(UpgradeSceneOn); 
        if (isButtonOn)
            myButton.enabled = true;
        else
            myButton.enabled = false;

        if (PlayerInfo.Instance.GetSubCannonHave(myCannonType))
        {
            myImage.color = myColor.GetColor(0, 255, 157);
            myImage2.color = myColor.GetColor(0, 255, 157);
            rockObj.SetActive(false);

        }
        else
        {
            myImage.color =Color.white;
            myImage2.color = Color.white;
            rockObj.SetActive(true);
        }
        this.transform.DOKill();
        this.transform.localScale = Vector3.one;
    }
    #endregion

    #region 버튼 관련 이벤트
    /// <summary>
    /// Plays the equip sound, calls NextTutorials, and lets the grid handle equipping this entry.
    /// </summary>
    public void EquipThisCannon()
    {
        AudioManager.Instance.PlaySFX("ui_equip");
        UIManager.Instance.NextTutorials();
        planeGrid.Select(this);
    }
    public void EquipCancelThisCannon()
    {
        AudioManager.Instance.PlaySFX("ui_equip");
        planeGrid.UnSelect(this);
    }
    #endregion
    #endregion

}
