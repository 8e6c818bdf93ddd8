/*
 * Runs UIManager's screen transitions with DOTween. Awake records the resting positions of the
 * main screen parts, and MainSceneDirection tweens them back, fades the screen in and may show the
 * rating popup. UpgradeToGameStart blocks touch and slides the upgrade controls away;
 * GameStartAfterDiretion starts the game and unblocks touch. Each screen sets backButton to its
 * own back action, cleared during transitions. Start applies saved sound settings and hooks
 * IapManager's loading callbacks, and CheckInapp mirrors purchase state into buy and bought
 * objects.
 */
using UnityEngine;
using DG.Tweening;

/*
 * Summary : UIManager의 화면 전환 연출 (Main, 게임 시작, 게임 오버, Score), 인앱 표시, 사운드 설정 적용
 */
public partial class UIManager
{
    // 게임 시작 횟수가 이만큼 되면 메인에서 평가 팝업을 한 번 띄운다
    const int RATEPOPUP_GAMESTARTCOUNT = 3;

    // MainToUpgrade가 치운 메인 화면 요소들의 원래 자리
    private float[] mainDownButtonY;
    private float mainTitleY;
    private float mainBestX;
    private float mainPlayerScale;

    /// <summary>
    /// Runs before any tween has moved these objects, so the stored values are the layout positions
    /// that MainSceneDirection returns to.
    /// </summary>
    void Awake()
    {
        sInstance = this;

        mainDownButtonY = new float[] { mainDownButtonRateTrans.anchoredPosition3D.y, mainDownButtonPlayTrans.anchoredPosition3D.y, mainDownButtonFacebookTrans.anchoredPosition3D.y };
        mainTitleY = mainTitleTrans.anchoredPosition3D.y;
        mainBestX = mainBestTrans.anchoredPosition3D.x;
        mainPlayerScale = mainPlayerTrans.localScale.x;
    }

    void Start()
    {
        // Hands two UIManager methods to IapManager as callbacks; ProcessPurchase invokes
        // loadingBlockOff when it is set.
        IapManager.Instance.loadingBlockOn = LoadingTouchBlockOn;
        IapManager.Instance.loadingBlockOff = LoadingTouchBlockOff;

        // 저장된 사운드, 음악 설정
        if (PlayerInfo.Instance.myData.isSoundOn)
            SoundOn();
        else
            SoundOff();
        if (PlayerInfo.Instance.myData.isMusicOn)
            MusicOn();
        else
            MusicOff();

        CheckInapp();
    }

    //Main 화면 등장 연출
    public void MainSceneDirection()
    {
        backButton = AskQuit;

        mainSceneObj.SetActive(true);
        // DOKill stops a running fade before alpha resets to 0, so repeated calls restart the fade
        // instead of stacking tweens.
        mainSceneCanvas.DOKill();
        mainSceneCanvas.alpha = 0f;
        mainSceneCanvas.DOFade(1f, 0.3f);

        mainBestText.text = PlayerInfo.Instance.myData.bestScore + " M";

        // MainToUpgrade가 치운 버튼들을 제자리로
        mainDownButtonRateTrans.DOKill();
        // Delays of 0.2, 0.3 and 0.4 seconds bring the three buttons back one after another, each
        // with a 0.5 second OutBack overshoot.
        mainDownButtonRateTrans.DOAnchorPosY(mainDownButtonY[0], 0.5f).SetDelay(0.2f).SetEase(Ease.OutBack);
        mainDownButtonPlayTrans.DOKill();
        mainDownButtonPlayTrans.DOAnchorPosY(mainDownButtonY[1], 0.5f).SetDelay(0.3f).SetEase(Ease.OutBack);
        mainDownButtonFacebookTrans.DOKill();
        mainDownButtonFacebookTrans.DOAnchorPosY(mainDownButtonY[2], 0.5f).SetDelay(0.4f).SetEase(Ease.OutBack);

        mainPlayerTrans.DOKill();
        mainPlayerTrans.DOScale(mainPlayerScale, 0.4f).SetEase(Ease.OutBack);

        mainTitleTrans.DOKill();
        mainTitleTrans.DOAnchorPosY(mainTitleY, 0.4f).SetEase(Ease.OutBack);

        mainBestTrans.DOKill();
        mainBestTrans.DOAnchorPosX(mainBestX, 0.5f).SetEase(Ease.OutBack);

        // 평가 팝업은 게임을 몇 번 시작한 뒤 한 번만
        if (!PlayerInfo.Instance.watchRatePopup && PlayerInfo.Instance.gamestartCountForRate >= RATEPOPUP_GAMESTARTCOUNT)
        {
            PlayerInfo.Instance.ShowRatePopup();
            mainRatePopupTrans.gameObject.SetActive(true);
            mainRatePopupTrans.localScale = Vector3.one * 0.6f;
            mainRatePopupTrans.DOScale(1f, 0.2f);
        }
    }

    //Upgrade의 Play 버튼
    public void UpgradeToGameStart()
    {
        AudioManager.Instance.PlaySFX("ui_btn_play");
        // Touch stays blocked for the whole transition; GameStartAfterDiretion unblocks it.
        TouchBlockOn();
        backButton = null;

        // The buttons slide to y -200 in 0.1 second steps; the canvas fade waits 0.5 and lasts 0.2
        // seconds, so its completion handler runs about 0.7 seconds after the tap.
        upgradeDownButtonHomeTrans.DOAnchorPosY(-200, 0.5f).SetEase(Ease.InBack);
        upgradeDownButtonPlayTrans.DOAnchorPosY(-200, 0.5f).SetDelay(0.1f).SetEase(Ease.InBack);
        upgradeDownButtonInappTrans.DOAnchorPosY(-200, 0.5f).SetDelay(0.2f).SetEase(Ease.InBack);
        subSlotCanvas.DOFade(0, 0.3f);
        upgradeSceneCanvas.DOFade(0, 0.2f).SetDelay(0.5f).OnComplete(GameStartAfterDirectionOnComplete);
    }

    //게임 시작 (Upgrade 연출이 끝난 뒤)
    public void GameStartAfterDiretion()
    {
        upgradeSceneObj.SetActive(false);
        mainGameSceneObj.SetActive(true);
        mainGameSceneCanvas.DOKill();
        // Alpha is set straight to 1, with no fade, after killing any running tween.
        mainGameSceneCanvas.alpha = 1f;

        GameManager.Instance.GameStart();
        PlayerInfo.Instance.GameStartCountForRate();

        // 조작법은 처음 한 번만
        howToPlayObj.SetActive(PlayerInfo.Instance.howToPlayShow);
        // The object's visibility is set from the flag before ShowHowToPlay is called.
        if (PlayerInfo.Instance.howToPlayShow)
        {
            PlayerInfo.Instance.ShowHowToPlay();
        }

        // 게임 중 뒤로가기는 일시정지
        backButton = GamePaused;
        TouchBlockOff();
    }

    //Submarine이 죽었을 때
    public void GameOver()
    {
        backButton = null;
        // The touch panel is released before the game-over direction and GameManager.GameOver run.
        touchPanel.TouchUp();
        StartCoroutine(GameOverDirection());
        GameManager.Instance.GameOver();
    }

    //Score 화면 등장 연출
    public void ScoreSceneDirection()
    {
        backButton = ScoreToMain;

        scoreSceneObj.SetActive(true);
        scoreSceneCanvas.DOKill();
        scoreSceneCanvas.alpha = 0f;
        scoreSceneCanvas.DOFade(1f, 0.2f);

        // Each Score visit resets the ad coin button to its unpressed state.
        getCoinADSButton.SetActive(true);
        gotCoinADSButton.SetActive(false);

        scoreScene.ScoreSceneOn();
    }

    //잠긴 장착 슬롯을 누르면 슬롯 해제 팝업
    public void SlotPopupOn()
    {
        slotUnLockTrans.gameObject.SetActive(true);
        slotUnLockTrans.localScale = Vector3.one * 0.6f;
        slotUnLockTrans.DOScale(1f, 0.3f);

        AudioManager.PlayButtonClick();
    }

    //인앱 상품들을 샀는지 표시
    public void CheckInapp()
    {
        MySaveData data = PlayerInfo.Instance.myData;
        // Uses the same "more than three slots" rule as IsPackage02Bought.
        bool isSlotUnLock = data.subCanEquipCount > 3;

        coinBuyObj.SetActive(!data.isCoinX2);
        coinBoughtObj.SetActive(data.isCoinX2);
        slotBuyObj.SetActive(!isSlotUnLock);
        slotBoughtObj.SetActive(isSlotUnLock);
        slotUnLockBuyObj.SetActive(!isSlotUnLock);
        slotUnLockCantBuyObj.SetActive(isSlotUnLock);
        // Each buy/bought pair gets opposite values, so exactly one object of each pair is shown.
        package01BuyObj.SetActive(!IapManager.Instance.IsPackage01Bought());
        package01BoughtObj.SetActive(IapManager.Instance.IsPackage01Bought());
        package02BuyObj.SetActive(!IapManager.Instance.IsPackage02Bought());
        package02BoughtObj.SetActive(IapManager.Instance.IsPackage02Bought());
        mainRemoveObj.SetActive(!data.isRemoveAds);

        // The per-plane sold-out markers and the slot grid are refreshed last, after all flags are
        // applied.
        foreach (PlaneSoldoutCheck e in planeSoldoutChecks)
        {
            e.SoldCheck();
        }
        planeGrid.SlotRefresh();
    }
}
