/*
 * Drives every screen of the game's UI (main menu, upgrade, in-game HUD, score screen, in-app
 * popups, sound toggles) from one component, mostly through DOTween tweens and coroutines. Screens
 * hand off through tween callbacks: for example, the main screen's exit tween calls
 * UpgradeSceneDirection, and UpgradeToMain's fade calls MainSceneDirection. TouchBlockOn is called
 * when a transition starts, and SubSlotGridSpacing calls TouchBlockOff when it ends, so input
 * stays blocked while elements move. The backButton delegate holds the current Escape action and
 * changes whenever a screen takes over. LateUpdate polls GameManager each frame for the score and
 * the height-based arrow.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using TheNextFlow.UnityPlugins;

/*
 * Summary : 전체 UI를 제어해준다. 
 * 제어리스트 
 * - Main, Upgrade, GameStartAnim, MainGame, ScoreScene, Inapp, sound
 */
public partial class UIManager : MonoBehaviour
{

    private static UIManager sInstance = null;//유니티에서 접근하려면 Instance가 셋팅 돼 있어야함 
    public static UIManager Instance
    {
        get
        {
            return sInstance;
        }
        private set { }
    }
    /// <summary>
    /// Escape handler for the screen now showing; it is set to UpgradeToMain when the upgrade
    /// screen opens and to AskQuit when returning to main from the score screen. While it is null,
    /// Escape does nothing.
    /// </summary>
    private Action backButton;


    /* Main */
    #region Main
    [SerializeField, Header("Main")]
    private GameObject mainSceneObj;
    [SerializeField]
    private CanvasGroup mainSceneCanvas;
    [SerializeField]
    private RectTransform mainDownButtonRateTrans;
    [SerializeField]
    private RectTransform mainDownButtonPlayTrans;
    [SerializeField]
    private RectTransform mainDownButtonFacebookTrans;
    [SerializeField]
    private RectTransform mainPlayerTrans;
    [SerializeField]
    private RectTransform mainTitleTrans;
    [SerializeField]
    private RectTransform mainBestTrans;
    [SerializeField]
    private Text mainBestText;
    [SerializeField]
    private RectTransform mainNoADSButtonTrans;

    [SerializeField]
    private RectTransform mainRestoreTrans;

    [SerializeField]
    private RectTransform mainRatePopupTrans;

    /// <summary>
    /// The null check lets Escape be ignored until some screen has assigned a handler.
    /// </summary>
    void Update()
    {
        if (Input.GetKeyDown(KeyCode.Escape) && backButton != null)
        {
            backButton();
        }
    }

	#region ASK_QUIT
    void AskQuit()
    {
        AudioManager.PlayButtonClick();
        // Only the second callback acts, so "No" closes the dialog and "Yes" quits the app.
        MobileNativePopups.OpenAlertDialog("", "", "No", "Yes"
            , () =>
            {

            }
        ,
            () =>
            {
                Application.Quit();
            }
        );
    }
    #endregion //ASK_QUIT
    /// <summary>
    /// Puts the UI into its start state on every enable: fuel gauge full, blood flash hidden,
    /// touches unblocked, and only the main screen active before its entry animation runs.
    /// </summary>
    void OnEnable()
    {
        SetFuelGaugeFillAmount(1f);
        bloodScreen.gameObject.SetActive(false);
        TouchBlockOff();
        mainSceneObj.SetActive(true);
        mainGameSceneObj.SetActive(false);
        upgradeSceneObj.SetActive(false);
        subCannonSelecter.gameObject.SetActive(false);
        scoreSceneObj.SetActive(false);
        MainSceneDirection();
    }
    /// <summary>
    /// Starts at -1 so the first LateUpdate writes the score text, as long as GameManager's score
    /// is not -1 at that point.
    /// </summary>
    private int prevScore = -1;

    /// <summary>
    /// Rewrites the score label only on frames where GameManager's score differs from last frame's,
    /// which avoids rebuilding the Text every frame.
    /// </summary>
    private void LateUpdate()
    {
        if (prevScore != GameManager.Instance.score)
        {
            scoreText.text = GameManager.Instance.score + " M";
        }
        //스코어가 변할때
        prevScore = GameManager.Instance.score;
        if (GameManager.Instance.isGameStart)
        {
            // Maps the height ratio onto an 846-unit track; a ratio of 0.5 places the arrow at x =
            // 423.
            rainbowArrowTrans.anchoredPosition3D = new Vector3(846 * EnemySpawnManager.Instance.myHeightRatio, 0, 0);
        }

    }

    /// <summary>
    /// Applies the same arrow placement as LateUpdate every 0.3 s, reusing one WaitForSeconds; the
    /// loop has no exit, so it runs until stopped or until the object is disabled.
    /// </summary>
    IEnumerator RainbowArrowPositionSet()
    {
        WaitForSeconds wait = new WaitForSeconds(0.3f);
        while (true)
        {
            rainbowArrowTrans.anchoredPosition3D = new Vector3(846 * EnemySpawnManager.Instance.myHeightRatio, 0, 0);
            yield return wait;
        }
    }

    /// <summary>
    /// Shrinks the rate popup to 0.6 over 0.2 s and deactivates it when that finishes.
    /// </summary>
    public void RatePopupOff()
    {
        mainRatePopupTrans.DOScale(0.6f, 0.2f).SetEase(Ease.Linear).OnComplete(() =>
        {
            mainRatePopupTrans.gameObject.SetActive(false);
        });
    }

    //Main에서 Upgrade로 화면 전환시
    public void MainToUpgrade()
    {
        AudioManager.Instance.PlaySFX("ui_btn_play");
        // Blocks input for the whole exit and entry sequence; the reopened upgrade screen's
        // SubSlotGridSpacing coroutine lifts the block.
        TouchBlockOn();

        
        //Rate
        mainDownButtonRateTrans.DOKill();
        // DOKill before each tween stops leftover tweens on the same target from fighting the new
        // ones. The three buttons drop out 0.2 s apart.
        mainDownButtonRateTrans.DOAnchorPosY(-200, 0.5f).SetDelay(0f).SetEase(Ease.InBack);
        //Play
        mainDownButtonPlayTrans.DOKill();
        // The upgrade screen's entry begins when this tween completes, 0.2 s delay plus 0.5 s, so
        // 0.7 s after the click.
        mainDownButtonPlayTrans.DOAnchorPosY(-200, 0.5f).SetDelay(0.2f).SetEase(Ease.InBack).OnComplete(() =>
        {
            UpgradeSceneDirection();
        });
        //Facebook
        mainDownButtonFacebookTrans.DOKill();
        mainDownButtonFacebookTrans.DOAnchorPosY(-200, 0.5f).SetDelay(0.4f).SetEase(Ease.InBack);

        mainPlayerTrans.DOKill();
        mainPlayerTrans.DOScale(0, 0.4f).SetDelay(0.4f).SetEase(Ease.InBack);

        mainTitleTrans.DOKill();
        mainTitleTrans.DOAnchorPosY(1415, 0.4f).SetEase(Ease.InBack);

        mainSceneCanvas.DOKill();
        // Fades out between 0.7 s and 1.0 s and only then deactivates the main screen, so it
        // overlaps the upgrade screen's fade-in.
        mainSceneCanvas.DOFade(0f, 0.3f).SetDelay(0.7f).OnComplete(() =>
        {
            mainSceneObj.SetActive(false);
        });

        // Slides the best-score panel off to the left. This target gets no DOKill first.
        mainBestTrans.DOAnchorPosX(-1242f, 0.6f).SetEase(Ease.InBack);
    }

    public void OpenRate()
    {
        AudioManager.PlayButtonClick();
        Application.OpenURL("market://details?id=com.example.game");
    }

    public void OpenFaceBook()
    {
        AudioManager.PlayButtonClick();
        Application.OpenURL("https://www.facebook.com/examplestudio");
    }
    #endregion //Main

    #region Upgrade
    [SerializeField, Header("Upgrade")]
    private UpgradeScene upgradeScene;
    [SerializeField]
    private GameObject upgradeSceneObj;
    [SerializeField]
    private CanvasGroup upgradeSceneCanvas;
    [SerializeField]
    private GameObject subCannonSelcterObj;
    [SerializeField]
    private UI_SubCannonSelecter subCannonSelecter;
    [SerializeField]
    private UI_SubCannonSlot[] slots;
    [SerializeField]
    private CanvasGroup subSlotCanvas;
    [SerializeField]
    private UnityEngine.UI.GridLayoutGroup subSlotGrid;
    [SerializeField]
    private RectTransform upgradeDownButtonHomeTrans;
    [SerializeField]
    private RectTransform upgradeDownButtonPlayTrans;
    [SerializeField]
    private RectTransform upgradeDownButtonInappTrans;
    [SerializeField]
    private CanvasGroup playerState;
    [SerializeField]
    private CanvasGroup[] upgradeSquareButtons;

    [SerializeField]
    private UnityEngine.UI.Button upgradePlayButton;
    [SerializeField]
    private UnityEngine.UI.Image upgradePlayImage;
    [SerializeField]
    private UnityEngine.UI.Image upgradePlayBtnImage;
    //드래그하는 대포의 이미지
    public Image dragSlot;//draggingItem
 
    //Upgrade 화면 등장 연출
    public void UpgradeSceneDirection()
    {
        // Escape on the upgrade screen plays the same exit as its Home button.
        backButton = UpgradeToMain;


        upgradeSceneObj.SetActive(true);
        upgradeSceneCanvas.alpha = 0f;
        upgradeSceneCanvas.DOFade(1f, 0.2f);

        // Buttons are snapped below the screen (y = -200) before rising to 214, so the entry looks
        // the same whether the screen is shown for the first time or again.
        upgradeDownButtonHomeTrans.anchoredPosition3D = new Vector3(-440, -200, 0);
        upgradeDownButtonPlayTrans.anchoredPosition3D = new Vector3(0, -200, 0);
        upgradeDownButtonInappTrans.anchoredPosition3D = new Vector3(440, -200, 0);

        //Home
        upgradeDownButtonHomeTrans.DOAnchorPosY(214, 0.5f).SetDelay(0.2f);
        //Play
        upgradeDownButtonPlayTrans.DOAnchorPosY(214, 0.5f).SetDelay(0.4f);
        //Inapp
        upgradeDownButtonInappTrans.DOAnchorPosY(214, 0.5f).SetDelay(0.6f);


        playerState.alpha = 0f;
        playerState.DOFade(1f, 0.3f).SetDelay(0.6f);

        foreach (var e in upgradeSquareButtons)
        {
            e.alpha = 0f;
            e.DOFade(1f, 0.3f).SetDelay(0.8f);
        }

        subSlotCanvas.alpha = 0f;
        subSlotCanvas.DOFade(1f, 0.5f).SetDelay(1.1f);
        // Sub-slot rows start overlapped (spacing -192) and spread to 20 through the coroutine. It
        // waits 0.9 s and runs 0.7 s, so touches unblock about 1.6 s after this method runs.
        subSlotGrid.spacing = new Vector2(0, -192);
        StartCoroutine(SubSlotGridSpacing(0.7f, 0.9f, false));

        // When the player's tutorial flag is set, the tutorial overlay is shown on top of the
        // upgrade screen; otherwise it is hidden.
        if (PlayerInfo.Instance.tutorialShow)
        {
            PlayerInfo.Instance.ShowTutorial();
            tutorialsManager.gameObject.SetActive(true);
        }
        else
        {
            tutorialsManager.gameObject.SetActive(false);
        }
    }


    /// <summary>
    /// Animates the grid's vertical spacing between -192 and 20, or the other way when reverse is
    /// true, over duration seconds after waiting delay seconds. It ends by unblocking touches, so
    /// both the open and close transitions release input here.
    /// </summary>
    IEnumerator SubSlotGridSpacing(float duration,float delay,bool reverse)
    {
        float fromY = -192;
        float target = 20;

        if (reverse)
        {
            fromY = 20;
            target = -192;
        }
        float totalTime = 0;
        
        yield return new WaitForSeconds(delay);
        while (true)
        {
            totalTime += Time.deltaTime;
            float ratio = totalTime / duration;
            // Shapes the linear time ratio with the shared outQuad curve. For duration 0.7, at
            // 0.35 s the ratio is 0.5 before the curve is applied.
            float realRatio = MyAnimationCurve.Instance.outQuad.Evaluate(ratio);
            subSlotGrid.spacing = new Vector2(0,Mathf.Lerp(fromY,target, realRatio));
            // The spacing is applied before this check, so the frame that reaches ratio 1 still
            // writes the last spacing before the loop exits.
            if (ratio >= 1f)
            {
                break;
            }
            yield return null;
        }
        TouchBlockOff();
    }

    public void UpgradeToMain()
    {
        // Touches are released by the reverse grid coroutine at 0.15 + 0.4 = 0.55 s, before the
        // rest of this exit sequence has finished.
        TouchBlockOn();
        upgradeDownButtonHomeTrans.DOAnchorPosY(-200, 0.5f).SetDelay(0.2f).SetEase(Ease.InBack);
        upgradeDownButtonPlayTrans.DOAnchorPosY(-200, 0.5f).SetDelay(0.4f).SetEase(Ease.InBack);
        upgradeDownButtonInappTrans.DOAnchorPosY(-200, 0.5f).SetDelay(0.6f).SetEase(Ease.InBack);

        AudioManager.PlayButtonClick();
        subSlotCanvas.DOFade(0, 0.4f).SetDelay(0.1f);
        // The rows collapse back to -192 while the sub-slot canvas fades out.
        StartCoroutine(SubSlotGridSpacing(0.4f, 0.15f, true));
        foreach (var e in upgradeSquareButtons)
        {
            e.DOFade(0, 0.3f).SetDelay(0.6f);
        }
        // The main screen's entry starts when the player-state fade finishes, at 0.8 + 0.3 = 1.1
        // s.
        playerState.DOFade(0, 0.3f).SetDelay(0.8f).OnComplete(() =>
        {
            MainSceneDirection();
        });

        // The upgrade screen is deactivated at 0.9 + 0.2 = 1.1 s, the same moment the main screen
        // starts coming back.
        upgradeSceneCanvas.DOFade(0, 0.2f).SetDelay(0.9f).OnComplete(() =>
        {
            upgradeSceneObj.SetActive(false);
        });
    }

    public void UpgradeScenePlayButtonOn()
    {
        upgradePlayButton.enabled = true;
        upgradePlayImage.color = Color.white;
        upgradePlayBtnImage.color = Color.white;
    }
    /// <summary>
    /// Disables the Button component so it ignores clicks, and dims both images to 30% grey;
    /// UpgradeScenePlayButtonOn reverses both.
    /// </summary>
    public void UpgradeScenePlayButtonOff()
    {
        upgradePlayButton.enabled = false;
        upgradePlayImage.color = new Color(0.3f, 0.3f, 0.3f, 1);
        upgradePlayBtnImage.color = new Color(0.3f, 0.3f, 0.3f, 1);
    }
    /// <summary>
    /// Shrinks the selector to 0.6 over 0.15 s, then deactivates it.
    /// </summary>
    public void SubCannonSelecterOff()
    {
        subCannonSelecter.transform.DOScale(0.6f, 0.15f).OnComplete(() =>
        {
            subCannonSelecter.gameObject.SetActive(false);
        });
    }
    #endregion //Upgrade

    #region MainGame
    [SerializeField, Header("MainGame")]
    private GameObject mainGameSceneObj;
    [SerializeField]
    private CanvasGroup mainGameSceneCanvas;

    [SerializeField]
    private Image fuelGaugeTopImage;//UI _TopBackImage_FuelGaugeFillImage

    [SerializeField]
    public RectTransform fuelPos;

    [SerializeField]
    private Image bloodScreen;

    [SerializeField]
    private Text scoreText;

    [SerializeField]
    private RectTransform fuelBarEffectTrans;

    [SerializeField]
    private ParticleSystem fuelParticle;
    [SerializeField]
    private GameObject pausedPopup;

    public TouchBoost touchPanel;
    [SerializeField]
    private GameObject howToPlayObj;
    [SerializeField]
    private RectTransform topUITrans;

    [SerializeField]
    private GameObject guideArrow;

    [SerializeField]
    private RectTransform rainbowArrowTrans;

    [SerializeField]
    private GameObject warningObj;

    public ParticleSystem fuelParticleSystem;//파티클 시스템 움직이면서 바로바로 뿜어냄

    //FuelGauge를 셋팅해줌. 1이 100% 0이 0%
    public void SetFuelGaugeFillAmount(float ratio)
    {
        // A full gauge stops any running blink and its colour tween, hides the warning and returns
        // the gauge and its particles to green, so a refill mid-warning leaves no red behind.
        if (ratio == 1)
        {
            ParticleSystem comp = fuelGaugeTopImage.GetComponentInChildren<ParticleSystem>();
            StopCoroutine("BlinkFuelGauge");
            fuelGaugeTopImage.DOKill();
            warningObj.SetActive(false);
            fuelGaugeTopImage.color = myColor.GetColor(0, 255, 137);
            comp.startColor = myColor.GetColor(0, 255, 137);
        }
        // The blink starts only when the ratio crosses down through 0.15. Going from 0.2 to 0.1
        // triggers it; going from 0.1 to 0.05 does not, because prevRatio is already below the
        // threshold.
        if (ratio <= 0.15f && prevRatio > 0.15f)
        {
            // The coroutine is started by name so that StopCoroutine with the same string can stop
            // it; that string form only stops coroutines started by name.
            StopCoroutine("BlinkFuelGauge");
            StartCoroutine("BlinkFuelGauge");
        }
        if (fuelGaugeTopImage)
        {
            fuelGaugeTopImage.fillAmount = ratio;
        }
        // Moves the gauge's tip marker along a 784-unit bar; a ratio of 0.5 puts it at x = 392.
        fuelPos.anchoredPosition3D = new Vector3(ratio * 784, 0, 0);
        prevRatio = ratio;
    }

    /// <summary>
    /// Shows the warning and alternates the gauge between red and green three times. Five 0.4 s
    /// waits plus a final 0.2 s wait mean the warning hides after about 2.2 s.
    /// </summary>
    IEnumerator BlinkFuelGauge()
    {
        ParticleSystem comp = fuelGaugeTopImage.GetComponentInChildren<ParticleSystem>();
        WaitForSeconds wait = new WaitForSeconds(0.4f);
        warningObj.SetActive(true);
        AudioManager.Instance.PlaySFX("ui_warning");
        fuelGaugeTopImage.DOColor(myColor.GetColor(228, 0, 18), 0.2f);
        // The particle colour changes at once, while the image colour tweens over 0.2 s.
        comp.startColor = myColor.GetColor(228, 0, 18);

        yield return wait;
        fuelGaugeTopImage.DOColor(myColor.GetColor(0, 255, 137), 0.2f);
        comp.startColor = myColor.GetColor(0, 255, 137);
        yield return wait;
        fuelGaugeTopImage.DOColor(myColor.GetColor(228, 0, 18), 0.2f);
        comp.startColor = myColor.GetColor(228, 0, 18);
        yield return wait;
        fuelGaugeTopImage.DOColor(myColor.GetColor(0, 255, 137), 0.2f);
        comp.startColor = myColor.GetColor(0, 255, 137);
        yield return wait;
        fuelGaugeTopImage.DOColor(myColor.GetColor(228, 0, 18), 0.2f);
        comp.startColor = myColor.GetColor(228, 0, 18);
        yield return wait;
        fuelGaugeTopImage.DOColor(myColor.GetColor(0, 255, 137), 0.2f);
        comp.startColor = myColor.GetColor(0, 255, 137);
        yield return new WaitForSeconds(0.2f);
        warningObj.SetActive(false);


    }


    //SceneManager Reset
    public void Reset()
    {
        // Reloads the scene at build index 0, which rebuilds every object in it, including this
        // manager.
        UnityEngine.SceneManagement.SceneManager.LoadScene(0);
    }

    //BleedScreen On
    public void BloodScreenOn()
    {

        if (!bloodScreen.gameObject.activeSelf)
        {
            bloodScreen.gameObject.SetActive(true);
        }

        // Killing the running fade first lets repeated hits restart the flash at 0.53 alpha
        // instead of stacking fades; each flash clears in 0.3 s and then the overlay is
        // deactivated.
        bloodScreen.DOKill();
        bloodScreen.color = new Color(1, 0, 0, 0.53f);

        bloodScreen.DOColor(new Color(1, 0, 0, 0), 0.3f).OnComplete(() =>
        {
            bloodScreen.gameObject.SetActive(false);
        });
    }

    private float prevRatio = 0;

    public RectTransform CanvasRect;
    //화염병같은 feulGauge가 올라갈때
    public GameObject fuelEffectSrc;

    public void GenerationFuelEffect(Vector3 pos)
    {
        if (fuelEffectSrc)
        {
            // Converts a world point to canvas units measured from the canvas centre. Viewport
            // (0.75, 0.5) on a 1080×1920 canvas gives (810 − 540, 960 − 960) = (270, 0).
            Vector2 ViewportPosition = Camera.main.WorldToViewportPoint(pos);
            Vector2 WorldObject_ScreenPosition = new Vector2(
            ((ViewportPosition.x * CanvasRect.sizeDelta.x) - (CanvasRect.sizeDelta.x * 0.5f)),
            ((ViewportPosition.y * CanvasRect.sizeDelta.y) - (CanvasRect.sizeDelta.y * 0.5f)));

            // Instantiate treats the position as world space, so the next line sets
            // anchoredPosition3D to place the effect in the bar's UI space.
            GameObject generationEffect = Instantiate<GameObject>(fuelEffectSrc, WorldObject_ScreenPosition, Quaternion.identity, fuelBarEffectTrans);
            if (generationEffect != null)
            {
                (generationEffect.transform as RectTransform).anchoredPosition3D = WorldObject_ScreenPosition;
            }
        }
    }


    /// <summary>
    /// Waits 4 s, fades out and hides the game HUD, disables all pooled objects, and then runs the
    /// score screen's entry animation.
    /// </summary>
    IEnumerator GameOverDirection()
    {
        yield return new WaitForSeconds(4f);
        mainGameSceneCanvas.DOFade(0f, 0.2f).OnComplete(() =>
        {
            mainGameSceneObj.SetActive(false);
        });
        ObjectPoolManager.Instance.AllDisable();
        ScoreSceneDirection();
    }

    public void GamePaused()
    {
        // Releases any touch still held on the boost panel before pausing.
        touchPanel.TouchUp();
        // The bool returned by GamePause decides the popup: true shows it, false hides it.
        if (GameManager.Instance.GamePause())
        {
            pausedPopup.SetActive(true);

        }
        else
        {
            pausedPopup.SetActive(false);

        }
        AudioManager.PlayButtonClick();
    }

    public void FuelGaugeParticle()
    {
        // Emits a burst of 8 particles straight away from the gauge's particle system.
        fuelParticle.Emit(8);
    }
    #endregion //MainGame

    #region ScoreScene
    [SerializeField, Header("ScoreScene")]
    private ScoreScene scoreScene;
    [SerializeField]
    private GameObject scoreSceneObj;
    [SerializeField]
    private CanvasGroup scoreSceneCanvas;
    [SerializeField]
    private RectTransform scoreDownButtonHomeTrans;
    [SerializeField]
    private RectTransform scoreDownButtonPlayTrans;
    [SerializeField]
    private RectTransform scoreDownButtonLeaderTrans;
    [SerializeField]
    private RectTransform scoreGetCoinADSButtonTrans;

    [SerializeField]
    private RectTransform scoreScoreTextTrans;



    public void ScoreToMain()
    {
        AudioManager.Instance.PlaySFX("ui_btn_play");
        scoreSceneCanvas.DOFade(0, 0.2f).OnComplete(() =>
        {
            scoreSceneObj.SetActive(false);
        });
        // Escape on the main screen opens the quit dialog.
        backButton = AskQuit;
        MainSceneDirection();
    }

    public void ScoreToUpgrade()
    {
        AudioManager.Instance.PlaySFX("ui_btn_play");
        scoreSceneCanvas.DOFade(0, 0.2f).OnComplete(() =>
        {
            scoreSceneObj.SetActive(false);
        });
        // UpgradeSceneDirection assigns this same handler again.
        backButton = UpgradeToMain;
        UpgradeSceneDirection();
    }
    #endregion //ScoreScene

    #region ETC
    [Header("ETC")]
    public GameObject touchBlockObj;

    /// <summary>
    /// The null checks let these toggles run even when no blocker object is assigned.
    /// </summary>
    public void TouchBlockOn()
    {
        if (touchBlockObj)
        {
            touchBlockObj.SetActive(true);
        }
    }
    public void TouchBlockOff()
    {
        if (touchBlockObj)
        {
            touchBlockObj.SetActive(false);
        }
    }
    public GameObject backGroundImageObj;

    public GameObject loadingTouchBlockObj;

    /// <summary>
    /// A second blocker, separate from touchBlockObj, so one can be turned on or off without
    /// changing the other.
    /// </summary>
    public void LoadingTouchBlockOn()
    {
        if (loadingTouchBlockObj)
        {
            loadingTouchBlockObj.SetActive(true);
        }
    }
    public void LoadingTouchBlockOff()
    {
        if (loadingTouchBlockObj)
        {
            loadingTouchBlockObj.SetActive(false);
        }
    }

    public UI_TutorialsManager tutorialsManager;
    public RectTransform target;
    /// <summary>
    /// Parameterless wrappers that forward to other members, usable wherever a plain method
    /// reference is needed.
    /// </summary>
    private void TouchBlockOffOnComplete()
    {
        TouchBlockOff();
    }
    private void GameStartAfterDirectionOnComplete()
    {
        GameStartAfterDiretion();
    }
    private void MainGameSceneHide()
    {
        mainGameSceneObj.SetActive(false);
    }
    private void TouchBlockOffOnFinish()
    {
        TouchBlockOff();
    }

    [SerializeField]
    private GameObject soundOn;
    [SerializeField]
    private GameObject soundOff;
    [SerializeField]
    private GameObject musicOn;
    [SerializeField]
    private GameObject musicOff;

    [SerializeField]
    private RectTransform inappRestoreTrans;


    /// <summary>
    /// Keeps the first SoundOn call quiet; after that, each SoundOn plays a click.
    /// </summary>
    private bool soundFirst = true;
    public void SoundOn()
    {
        // The toggle objects are inverted: when sound is on, soundOn is hidden and soundOff is
        // shown.
        PlayerInfo.Instance.SoundOn();
        if (soundOn)
        {
            soundOn.SetActive(false);
        }
        if (soundOff)
        {
            soundOff.SetActive(true);
        }

        AudioManager.Instance.SFXStart();

        if (!soundFirst)
        {
            AudioManager.PlayButtonClick();
        }
        else
        {
            soundFirst = false;
        }
    }
    public void SoundOff()
    {
        PlayerInfo.Instance.SoundOff();
        if (soundOn)
        {
            soundOn.SetActive(true);
        }
        if (soundOff)
        {
            soundOff.SetActive(false);
        }
        AudioManager.Instance.SFXStop();
    }

    public void MusicOn()
    {
        PlayerInfo.Instance.MusicOn();
        if (musicOn)
        {
            musicOn.SetActive(false);
        }
        if (musicOff)
        {
            musicOff.SetActive(true);
        }
        // Resumes paused background music; when UnPauseBGM returns false, it starts the main track
        // instead.
        if (!BGMManager.Instance.UnPauseBGM())
        {
            BGMManager.Instance.PlayBGM("bgm_main");
        }
        // Sets the music master volume to 0.6 every time music is turned on.
        BGMManager.Instance.masterVolume = 0.6f;

    }
    public void MusicOff()
    {
        PlayerInfo.Instance.MusicOff();
        if (musicOn)
        {
            musicOn.SetActive(true);
        }
        if (musicOff)
        {
            musicOff.SetActive(false);
        }
        BGMManager.Instance.PauseBGM();
    }
    #endregion //ETC

    #region InApp
    [Header("InApp")]
    [SerializeField]
    private Transform slotUnLockTrans;

    [SerializeField]
    private GameObject slotUnLockBuyObj;

    [SerializeField]
    private GameObject slotUnLockCantBuyObj;

    [SerializeField]
    private Transform showPopupTrans;


    [SerializeField]
    private GameObject coinBuyObj;
    [SerializeField]
    private GameObject coinBoughtObj;
    [SerializeField]
    private GameObject slotBuyObj;
    [SerializeField]
    private GameObject slotBoughtObj;
    [SerializeField]
    private GameObject package01BuyObj;
    [SerializeField]
    private GameObject package01BoughtObj;
    [SerializeField]
    private GameObject package02BuyObj;
    [SerializeField]
    private GameObject package02BoughtObj;

    [SerializeField]
    private PlaneSoldoutCheck[] planeSoldoutChecks;
    [SerializeField]
    private GameObject mainRemoveObj;
    public UI_AllPlaneGrid planeGrid;

    public void InAppPopupOn()
    {
        // Resets the scale to 0.6 before growing it to 1, so each opening pops in the same way
        // after InAppPopupOff has left it at 0.6.
        showPopupTrans.gameObject.SetActive(true);
        showPopupTrans.localScale = Vector3.one * 0.6f;
        showPopupTrans.DOScale(1, 0.2f);
        CheckInapp();

        AudioManager.PlayButtonClick();
    }
    public void InAppPopupOff()
    {
        // Shrinks back to 0.6 over 0.2 s and deactivates the popup afterwards.
        showPopupTrans.DOScale(0.6f, 0.2f).OnComplete(() =>
        {
            showPopupTrans.gameObject.SetActive(false);
        });
        AudioManager.PlayButtonClick();
    }

    public void SlotPopupOff()
    {
        slotUnLockTrans.DOScale(0.6f, 0.3f).OnComplete(() =>
        {
            slotUnLockTrans.gameObject.SetActive(false);
        });

        AudioManager.PlayButtonClick();
    }

    /// <summary>
    /// Plays the click and asks IapManager to check purchases for restore.
    /// </summary>
    public void ReStore()
    {
        AudioManager.PlayButtonClick();
        IapManager.Instance.RestoreCheck();
    }

    /// <summary>
    /// Each purchase method forwards straight to IapManager and changes no UI itself.
    /// </summary>
    public void BuyPlane(ESUBCANNON planeType)
    {
        IapManager.Instance.BuyPlane(planeType);
    }

    public void BuyNoADS()
    {
        IapManager.Instance.BuyNoADS();
    }

    public void BuySlotUnLock()
    {
        IapManager.Instance.BuySlotUnLock();
    }

    public void BuyCoinx2()
    {
        IapManager.Instance.BuyCoinx2();
    }
    public void BuyPackage01()
    {
        IapManager.Instance.BuyPackage01();
    }
    public void BuyPackage02()
    {
        IapManager.Instance.BuyPackage02();
    }

    #endregion //Inapp

    public void NextTutorials()
    {
        if (tutorialsManager.gameObject.activeSelf)
        {
            tutorialsManager.NextTutorialOn();
        }
    }

    /* LeaderBoard */
    public void ShowLeaderBoard()
    {
        AudioManager.PlayButtonClick();
        SocialPlatformManager.Instance.ShowLeaderBoard();
        
    }
    
    /* getCoin - ADS */
    [Header("ADS")]
    public GameObject getCoinADSButton;
    public GameObject gotCoinADSButton;

    /// <summary>
    /// Asks ADSManager to show a rewarded video; the coin reward is applied later in
    /// ShowCoinADSuccess.
    /// </summary>
    public void RequsetShowCoinAD()
    {
        ADSManager.Instance.ShowRewardVideo();
    }

    public void ShowCoinADSuccess()
    {
        // Swaps the button for its claimed state so the reward button cannot be pressed again from
        // here.
        getCoinADSButton.SetActive(false);
        gotCoinADSButton.SetActive(true);

        StartCoroutine(coinAnimSync());

    }
    

    public Animator getCoinAnim;
    IEnumerator coinAnimSync()
    {
        //코인이 날아오게끔
        getCoinAnim.gameObject.SetActive(true);
        // Waits one frame after activation so the Animator reports the state it has just entered.
        yield return null;

        while (true)
        {
            AnimatorStateInfo anim = getCoinAnim.GetCurrentAnimatorStateInfo(0);
            
            // normalizedTime reaches 1 when one full play of the current layer-0 state is done; a
            // looping state keeps counting past 1, so the loop still ends.
            if (anim.normalizedTime >= 1.0f)
            {
                break;
            }
            yield return null;
        }
       
        // The coins are added only after the fly-in animation has played once, then the animation
        // object is hidden.
        scoreScene.AddADCoin();
        getCoinAnim.gameObject.SetActive(false);

    }

    /* ButtonClick */
    public void ButtonClickSound()
    {
        AudioManager.PlayButtonClick();
    }

    public void AddCoin(int coin)
    {
        // Passes false as AddCoin's second argument.
        PlayerInfo.Instance.AddCoin(coin,false);
    }
}
