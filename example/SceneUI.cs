/*
 * Builds the UI half of scene 0 in code. It creates a UI camera, a Canvas under it and a UIManager
 * on that Canvas, then the screens, popups and touch blocks in a fixed order. Every widget goes
 * through UiNode, so each object carries the name that the command driver looks up. Each widget is
 * either given to a public component field or passed to Set with a field name written exactly as
 * it stands. uiManager has to be assigned before the first UiScreen call, because UiScreen writes
 * into it. The Scene0 fields submarine, defaultCannon, socialManager and prefabs are wired in with
 * whatever values they hold when BuildUI runs.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

/// <summary>
/// Scene 0, the UI: a UI camera holding the Canvas (1080 x 1920; its origin, the bottom-left corner, at world 0,0, so
/// positions are screen pixels), UIManager on the Canvas, then the screens (Main, Upgrade, MainGame, Score), the popups
/// and the touch blocks. Every Button is named for `tap`. The drag icon and the equip slots meet on layer 5 (UI) only.
/// </summary>
public static partial class Scene0
{
    /// <summary>
    /// Layer 5, the UI layer named in the class summary; only the drag icon and the equip slots are
    /// moved onto it.
    /// </summary>
    const int LUI = 5;
    /// <summary>
    /// Read by UiScreen, so BuildUI sets it before building the first screen.
    /// </summary>
    static UIManager uiManager;

    static void BuildUI()
    {
        // Turns on collisions of layer 5 with itself, so the drag icon's trigger can meet the
        // equip slots' boxes.
        Physics2D.IgnoreLayerCollision(LUI, LUI, false);
        // The Canvas is a child of the UI camera's object rather than a root object.
        RectTransform canvas = UiNode("Canvas", Make("UICamera").AddComponent<Camera>().transform);
        canvas.sizeDelta = new Vector2(1080, 1920);
        canvas.gameObject.AddComponent<Canvas>();
        // This assignment has to come before the UiScreen calls below, which write into uiManager.
        UIManager ui = uiManager = canvas.gameObject.AddComponent<UIManager>();
        ui.CanvasRect = canvas;
        ui.backGroundImageObj = UiImage("BackgroundImage", canvas).gameObject;
        // Stays null until the settings popup is built near the end. The SettingOpen and
        // SettingClose lambdas read this variable when clicked, not when built, so they see the
        // later assignment.
        GameObject setting = null;

        // Main
        Transform main = UiScreen("Main", canvas, true, "mainSceneObj", "mainSceneCanvas");
        Set(ui, "mainTitleTrans", RT(UiImage("Title", main, 540, 1500)));
        Set(ui, "mainPlayerTrans", RT(UiImage("MainPlayer", main, 540, 1000)));
        RectTransform best = UiNode("Best", main, 540, 1300);
        Set(ui, "mainBestTrans", best);
        Set(ui, "mainBestText", UiText("BestText", best));
        Set(ui, "mainDownButtonRateTrans", RT(UiButton("Rate", main, ui.OpenRate, 240, 214)));
        Set(ui, "mainDownButtonPlayTrans", RT(UiButton("MainPlay", main, ui.MainToUpgrade, 540, 214)));
        Set(ui, "mainDownButtonFacebookTrans", RT(UiButton("Facebook", main, ui.OpenFaceBook, 840, 214)));
        Button noAds = UiButton("NoADS", main, ui.BuyNoADS, 100, 1800);
        Set(ui, "mainNoADSButtonTrans", RT(noAds));
        Set(ui, "mainRemoveObj", noAds.gameObject);
        Set(ui, "mainRestoreTrans", RT(UiButton("Restore", main, ui.ReStore, 980, 1800)));
        // Each on/off pair for sound and music is built active at the same spot, and both buttons
        // are handed to UIManager.
        Set(ui, "soundOn", UiButton("SoundOn", main, ui.SoundOn, 100, 1650).gameObject);
        Set(ui, "soundOff", UiButton("SoundOff", main, ui.SoundOff, 100, 1650).gameObject);
        Set(ui, "musicOn", UiButton("MusicOn", main, ui.MusicOn, 250, 1650).gameObject);
        Set(ui, "musicOff", UiButton("MusicOff", main, ui.MusicOff, 250, 1650).gameObject);
        UiButton("SettingOpen", main, () => setting.SetActive(true), 980, 1650);
        // Built inactive as a child of Main, so it can show only while Main is active.
        RectTransform rate = RT(UiImage("RatePopup", main, 540, 960, false));
        Set(ui, "mainRatePopupTrans", rate);
        // The Rate button in the popup runs two listeners in the order added: it opens the rating
        // first, then closes the popup.
        UiButton("RatePopupRate", rate, ui.OpenRate, 0, -100).onClick.AddListener(ui.RatePopupOff);
        UiButton("RatePopupClose", rate, ui.RatePopupOff, 300, 300);

        // Upgrade: the plane grid, the equip slots, the plane details, the tutorial
        Transform up = UiScreen("Upgrade", canvas, false, "upgradeSceneObj", "upgradeSceneCanvas");
        UpgradeScene upgrade = up.gameObject.AddComponent<UpgradeScene>();
        Set(ui, "upgradeScene", upgrade);
        Set(ui, "upgradeDownButtonHomeTrans", RT(UiButton("UpgradeHome", up, ui.UpgradeToMain, 100, 214)));
        Button play = UiButton("UpgradePlay", up, ui.UpgradeToGameStart, 540, 214);
        Set(ui, "upgradeDownButtonPlayTrans", RT(play));
        Set(ui, "upgradePlayButton", play);
        Set(ui, "upgradePlayImage", play.targetGraphic);
        Set(ui, "upgradePlayBtnImage", UiImage("PlayIcon", play.transform));
        Set(ui, "upgradeDownButtonInappTrans", RT(UiButton("ShopOpen", up, ui.InAppPopupOn, 980, 214)));
        // Each square button gets a CanvasGroup, and UIManager receives the groups rather than the
        // buttons.
        Set(ui, "upgradeSquareButtons", new[] {
            UiButton("Leaderboard", up, ui.ShowLeaderBoard, 100, 1800).gameObject.AddComponent<CanvasGroup>(),
            UiButton("Achievements", up, socialManager.ShowAchieVEments, 250, 1800).gameObject.AddComponent<CanvasGroup>() });

        CanvasGroup state = UiNode("PlayerState", up, 540, 1500).gameObject.AddComponent<CanvasGroup>();
        Set(ui, "playerState", state);
        UI_Submarine uiSub = state.gameObject.AddComponent<UI_Submarine>();
        Set(uiSub, "upgradeScene", upgrade);
        Set(uiSub, "cannonImage", UiImage("SubmarineCannon", state.transform));
        // Twelve status buttons, one per ESUBCANNON value from 0 to 11, named "Status" plus the
        // value's name. They sit 80 apart from x -440 at i 0 to x 440 at i 11, relative to
        // PlayerState. Each click listener is added after its cannontype is set.
        for (int i = 0; i < 12; i++)
        {
            Button b = UiButton("Status" + (ESUBCANNON)i, state.transform, null, 80 * i - 440, -150);
            UI_SubCannonStatus st = b.gameObject.AddComponent<UI_SubCannonStatus>();
            st.cannontype = (ESUBCANNON)i;
            b.onClick.AddListener(st.Click);
        }

        // The grid clones the plane slot prefab into twelve blank spots laid out in three columns
        // and four rows, at x = 200 + 340 * (i % 3) and y = 850 - 170 * (i / 3). For example, i 4
        // lands at 540, 680 and i 11 lands at 880, 340.
        UI_AllPlaneGrid grid = ui.planeGrid = UiNode("PlaneGrid", up).gameObject.AddComponent<UI_AllPlaneGrid>();
        grid.planeSlotSrc = PlaneSlotPrefab();
        grid.blanksTrans = new Transform[12];
        for (int i = 0; i < 12; i++)
        {
            grid.blanksTrans[i] = UiNode("Blank" + i, grid.transform, 200 + 340 * (i % 3), 850 - 170 * (i / 3));
        }
        RectTransform slotGrid = UiNode("SubSlotGrid", up);
        Set(ui, "subSlotCanvas", slotGrid.gameObject.AddComponent<CanvasGroup>());
        Set(ui, "subSlotGrid", slotGrid.gameObject.AddComponent<GridLayoutGroup>());
        // Four equip slots sit at x 135, 405, 675 and 945, with y 1150. Each is on layer 5 with a
        // 200 x 200 box so the drag icon can touch it. Each starts with myCannonType NONE_END, and
        // its cancel button calls the grid's SelectedModeOff.
        grid.planeSelectSlots = new UI_AllPlaneSelectSlot[4];
        for (int i = 0; i < 4; i++)
        {
            Button b = UiButton("EquipSlot" + i, slotGrid, null, 135 + 270 * i, 1150);
            b.gameObject.layer = LUI;
            b.gameObject.AddComponent<BoxCollider2D>().size = new Vector2(200, 200);
            UI_AllPlaneSelectSlot s = grid.planeSelectSlots[i] = b.gameObject.AddComponent<UI_AllPlaneSelectSlot>();
            b.gameObject.AddComponent<UI_AllPlaneSelectSlotDragAndDrop>();
            s.myNum = i;
            s.myButton = b;
            s.myCannonType = ESUBCANNON.NONE_END;
            Set(s, "myImage", b.targetGraphic);
            Set(s, "myImage2", UiImage("Glow", b.transform));
            Set(s, "iconImg", UiImage("Icon", b.transform));
            s.cancelButton = UiButton("EquipCancel" + i, b.transform, grid.SelectedModeOff, 0, 120).gameObject;
        }
        Set(grid, "slot3Obj", grid.planeSelectSlots[3].gameObject);
        Set(grid, "slot3InActiveObj", UiButton("EquipSlotLocked", slotGrid, ui.SlotPopupOn, 945, 1150).gameObject);

        // the older sub-cannon slots and picker, which nothing opens
        UI_SubCannonGird oldGrid = UiNode("OldSubSlots", up, 0, 0, false).gameObject.AddComponent<UI_SubCannonGird>();
        // Three slots at x 270, 540 and 810, each opening the picker through its own
        // SubCannonSelecterOn.
        oldGrid.slots = new UI_SubCannonSlot[3];
        for (int i = 0; i < 3; i++)
        {
            Button b = UiButton("OldSlot" + i, oldGrid.transform, null, 270 + 270 * i, 1150);
            UiImage("icon", b.transform);
            UI_SubCannonSlot s = oldGrid.slots[i] = b.gameObject.AddComponent<UI_SubCannonSlot>();
            s.number = i;
            b.onClick.AddListener(s.SubCannonSelecterOn);
        }
        Set(ui, "slots", oldGrid.slots);
        UI_SubCannonSelecter picker = UiImage("SubCannonSelecter", up, 540, 960, false).gameObject.AddComponent<UI_SubCannonSelecter>();
        picker.contentTrans = UiNode("Content", picker.transform);
        picker.blankTrans = UiNode("Blank", picker.contentTrans);
        // The picker starts with an empty selector array.
        picker.mySlotSelecters = new UI_SubCannonSlotSelecter[0];
        // The choice template is built under prefabs, away from the screens, and becomes the
        // picker's slotObjSrc.
        Button choice = UiButton("SubCannonChoice", prefabs, null);
        UI_SubCannonSlotSelecter choiceSlot = choice.gameObject.AddComponent<UI_SubCannonSlotSelecter>();
        choiceSlot.myButton = choice;
        choiceSlot.myImage = (Image)choice.targetGraphic;
        choiceSlot.iconImage = UiImage("Icon", choice.transform);
        choiceSlot.myText = UiText("Name", choice.transform);
        choiceSlot.checkObj = UiImage("Check", choice.transform).gameObject;
        picker.slotObjSrc = choice.gameObject;
        UiButton("SubCannonSelecterClose", picker.transform, ui.SubCannonSelecterOff, 400, 800);
        Set(ui, "subCannonSelcterObj", picker.gameObject);
        Set(ui, "subCannonSelecter", picker);

        // The details popup starts inactive. PlaneOwned and PlaneBuy both sit at 0, -250, which is
        // why Show reports either "owned" or the price.
        RectTransform info = RT(UiImage("PlaneInfo", up, 540, 960, false));
        Set(upgrade, "upgradeInfoObj", info.gameObject);
        Set(upgrade, "nameText", UiText("PlaneName", info, "", 0, 300));
        Set(upgrade, "iconImage", UiImage("PlaneIcon", info, 0, 150));
        Set(upgrade, "damageText", UiText("PlaneDamage", info, "", 0, 0));
        Set(upgrade, "fuelText", UiText("PlaneFuel", info, "", 0, -100));
        Set(upgrade, "haveObj", UiText("PlaneOwned", info, "OWNED", 0, -250).gameObject);
        Button buy = UiButton("PlaneBuy", info, upgrade.BuySelectedSubCannon, 0, -250);
        Set(upgrade, "buyButtonObj", buy.gameObject);
        Set(upgrade, "priceText", UiText("PlanePrice", buy.transform));
        Set(upgrade, "uiSubmarine", uiSub);
        UiButton("PlaneInfoClose", info, upgrade.UpgradeModeOff, 400, 400);

        // The drag icon starts far off screen at -10000, -10000 and fully transparent. Its 80 x 80
        // box is a trigger on layer 5, so it reports overlaps with the equip slots without pushing
        // them.
        Image drag = ui.dragSlot = UiImage("DragSlot", up, -10000, -10000);
        drag.color = new Color(1, 1, 1, 0);
        drag.gameObject.layer = LUI;
        BoxCollider2D dragBox = drag.gameObject.AddComponent<BoxCollider2D>();
        dragBox.size = new Vector2(80, 80);
        dragBox.isTrigger = true;
        Kinematic(drag.gameObject);
        drag.gameObject.AddComponent<UI_AllPlaneDragSlot>();

        // The tutorial is an inactive full-screen button; each tap calls NextTutorials. Its three
        // step texts are the ones Show lists as "tutorial".
        Button tutorial = UiButton("Tutorial", up, ui.NextTutorials, 540, 960, false);
        ui.tutorialsManager = tutorial.gameObject.AddComponent<UI_TutorialsManager>();
        Set(ui.tutorialsManager, "tutorials", new[] {
            UiText("TutorialStep1", tutorial.transform, "Tap an equip slot").gameObject,
            UiText("TutorialStep2", tutorial.transform, "Tap a plane to equip it").gameObject,
            UiText("TutorialStep3", tutorial.transform, "Or drag a plane into a slot").gameObject });

        // MainGame: touch panel, fuel gauge, plane icons, score, pause
        Transform game = UiScreen("MainGame", canvas, true, "mainGameSceneObj", "mainGameSceneCanvas");
        // A full-screen touch panel at the canvas centre, tied to the shared submarine.
        TouchBoost touch = ui.touchPanel = UiImage("TouchPanel", game, 540, 960).gameObject.AddComponent<TouchBoost>();
        touch.player = submarine;
        RectTransform top = UiNode("TopUI", game, 540, 1800);
        Set(ui, "topUITrans", top);
        // Show reads this image's fillAmount as the fuel line.
        Image gauge = UiImage("FuelGauge", top, -392, 0);
        Set(ui, "fuelGaugeTopImage", gauge);
        ui.fuelPos = UiNode("FuelPos", gauge.transform);
        ParticleSystem fuelParticle = ui.fuelParticleSystem = UiNode("FuelParticle", ui.fuelPos).gameObject.AddComponent<ParticleSystem>();
        Set(ui, "fuelParticle", fuelParticle);
        Set(ui, "scoreText", UiText("ScoreText", top, "0 M", 0, -120));
        // The four plane icons are placed only along x, at 50, 30, 10 and -10 relative to
        // PlaneIcons.
        RectTransform icons = UiNode("PlaneIcons", top, -470, -220);
        Image[] iconImages = new Image[4];
        RectTransform[] iconTrans = new RectTransform[4];
        for (int i = 0; i < 4; i++)
        {
            iconImages[i] = UiImage("PlaneIcon" + i, icons, 50 - 20 * i);
            iconTrans[i] = RT(iconImages[i]);
        }
        Set(submarine, "subCannonIconImages", iconImages);
        Set(submarine, "subCannonIconTrans", iconTrans);
        RectTransform progress = UiNode("Progress", top, -423, -60);
        Image arrow = UiImage("RainbowArrow", progress);
        arrow.gameObject.AddComponent<ColorRainbow>().images = new[] { arrow };
        Set(ui, "rainbowArrowTrans", RT(arrow));
        Set(ui, "guideArrow", UiImage("GuideArrow", game, 540, 1500).gameObject);
        // The low-fuel warning is built and then deactivated, so it starts hidden; Show prints
        // "warning: on" only while it is active.
        Text warning = UiText("Warning", top, "LOW FUEL", 0, -300);
        warning.gameObject.AddComponent<CanvasGroup>();
        warning.gameObject.AddComponent<BlinkAlphaCanvas>().isUnScaledTime = false;
        warning.gameObject.SetActive(false);
        Set(ui, "warningObj", warning.gameObject);
        Set(ui, "bloodScreen", UiImage("BloodScreen", game, 540, 960));
        RectTransform effects = UiNode("FuelEffects", game, 540, 960);
        Set(ui, "fuelBarEffectTrans", effects);
        ui.target = UiNode("FuelTarget", effects, -150, 840);
        Image fuelEffect = UiImage("FuelEffect", prefabs);
        fuelEffect.gameObject.AddComponent<UI_FuelEffect>().animCurve = AnimationCurve.EaseInOut(0, 0, 1, 1);
        ui.fuelEffectSrc = fuelEffect.gameObject;
        // The how-to text starts inactive, and its AutoInActive has a duration of 3.
        GameObject howTo = UiText("HowToPlay", game, "Touch and hold to steer", 540, 700).gameObject;
        howTo.AddComponent<AutoInActive>().duration = 3f;
        howTo.SetActive(false);
        Set(ui, "howToPlayObj", howTo);
        // Pause and Resume call the same GamePaused handler.
        UiButton("Pause", game, ui.GamePaused, 1000, 1850);
        RectTransform pause = RT(UiImage("PausePopup", game, 540, 960, false));
        Set(ui, "pausedPopup", pause.gameObject);
        UiButton("Resume", pause, ui.GamePaused);

        // Score
        Transform score = UiScreen("Score", canvas, false, "scoreSceneObj", "scoreSceneCanvas");
        ScoreScene scoreScene = score.gameObject.AddComponent<ScoreScene>();
        Set(ui, "scoreScene", scoreScene);
        Text result = UiText("ScoreResult", score, "0M", 540, 1300);
        Set(scoreScene, "scoreText", result);
        Set(ui, "scoreScoreTextTrans", RT(result));
        Set(scoreScene, "bestScoreText", UiText("ScoreBest", score, "", 540, 1150));
        Set(scoreScene, "thisRoundGetCoinText", UiText("ScoreRoundCoin", score, "", 540, 1000));
        // The coin icon gets two sprites, named only so that they can be told apart.
        GoldSprite gold = UiImage("ScoreCoinIcon", score, 400, 1000).gameObject.AddComponent<GoldSprite>();
        gold.img = gold.GetComponent<Image>();
        gold.gold = new Sprite { name = "gold" };
        gold.x2Gold = new Sprite { name = "x2Gold" };
        Button home = UiButton("ScoreHome", score, ui.ScoreToMain, 100, 214);
        Button retry = UiButton("ScoreRetry", score, ui.ScoreToUpgrade, 540, 214);
        Button leader = UiButton("ScoreLeaderboard", score, ui.ShowLeaderBoard, 980, 214);
        Set(ui, "scoreDownButtonHomeTrans", RT(home));
        Set(ui, "scoreDownButtonPlayTrans", RT(retry));
        Set(ui, "scoreDownButtonLeaderTrans", RT(leader));
        // Home, retry and leaderboard are handed to ScoreScene as an array in this order.
        Set(scoreScene, "downButtons", new[] { home.gameObject, retry.gameObject, leader.gameObject });
        Button adCoin = UiButton("ScoreAdCoin", score, ui.RequsetShowCoinAD, 540, 600);
        Set(ui, "scoreGetCoinADSButtonTrans", RT(adCoin));
        ui.getCoinADSButton = adCoin.gameObject;
        Set(scoreScene, "getCoinAdsText", UiText("ScoreAdCoinText", adCoin.transform));
        Set(scoreScene, "getCoinAdsBalloonText", UiText("ScoreAdBalloonText", adCoin.transform, "", 0, 100));
        // The "done" mark shares the ad button's spot and starts inactive.
        ui.gotCoinADSButton = UiImage("ScoreAdCoinDone", score, 540, 600, false).gameObject;
        ui.getCoinAnim = UiNode("CoinAnim", score, 540, 800, false).gameObject.AddComponent<Animator>();

        // Coins, shown over every screen
        RectTransform coin = UiNode("Coin", canvas, 900, 1750);
        // CoinText is the label that Show reads as "coin text".
        coin.gameObject.AddComponent<UI_Coin>();
        UiText("CoinText", coin);

        // Shop popup
        RectTransform shop = RT(UiImage("Shop", canvas, 540, 960, false));
        Set(ui, "showPopupTrans", shop);
        UiButton("ShopClose", shop, ui.InAppPopupOff, 450, 850);
        Set(ui, "inappRestoreTrans", RT(UiButton("ShopRestore", shop, ui.ReStore, -450, 850)));
        UiButton("BuyNoAds", shop, ui.BuyNoADS, -300, 650);
        Set(ui, "coinBuyObj", UiButton("BuyCoinx2", shop, ui.BuyCoinx2, 0, 650).gameObject);
        Set(ui, "coinBoughtObj", UiText("Coinx2Bought", shop, "BOUGHT", 0, 650).gameObject);
        Set(ui, "slotBuyObj", UiButton("BuySlot", shop, ui.BuySlotUnLock, 300, 650).gameObject);
        Set(ui, "slotBoughtObj", UiText("SlotBought", shop, "BOUGHT", 300, 650).gameObject);
        Set(ui, "package01BuyObj", UiButton("BuyPackage01", shop, ui.BuyPackage01, -200, 450).gameObject);
        Set(ui, "package01BoughtObj", UiText("Package01Bought", shop, "BOUGHT", -200, 450).gameObject);
        Set(ui, "package02BuyObj", UiButton("BuyPackage02", shop, ui.BuyPackage02, 200, 450).gameObject);
        Set(ui, "package02BoughtObj", UiText("Package02Bought", shop, "BOUGHT", 200, 450).gameObject);
        // Eight plane items, four per row, at x = 270 * (i % 4) - 405, which gives -405, -135, 135
        // and 405. The first row sits at y 200 and the second at y -100. Each item gets a "Buy"
        // button named with its type and a "$1.99" label; no click listener is added to it here.
        ESUBCANNON[] sold = { ESUBCANNON.SPLASH, ESUBCANNON.SHIELD, ESUBCANNON.GUIDE, ESUBCANNON.RUSH, ESUBCANNON.BARRIER, ESUBCANNON.SATELLITE, ESUBCANNON.STRAIGHT, ESUBCANNON.THUNDER };
        PlaneSoldoutCheck[] checks = new PlaneSoldoutCheck[sold.Length];
        for (int i = 0; i < sold.Length; i++)
        {
            RectTransform item = UiNode("Shop" + sold[i], shop, 270 * (i % 4) - 405, 200 - 300 * (i / 4));
            Image bg = UiImage("bg", item);
            UiImage("Image", UiImage("icon_slot", bg.transform).transform);
            UiText("Get", bg.transform, "GET", 0, -60);
            UiText("Name", bg.transform, sold[i].ToString(), 0, 60);
            UiText("Price", UiButton("Buy" + sold[i], bg.transform, null, 0, -120).transform, "$1.99");
            // Show lists the active PlaneSoldoutCheck items, along with their button text, while
            // the Shop is open.
            checks[i] = item.gameObject.AddComponent<PlaneSoldoutCheck>();
            checks[i].myCannonType = sold[i];
        }
        Set(ui, "planeSoldoutChecks", checks);

        // Slot unlock popup (opened by the locked equip slot)
        RectTransform slotPopup = RT(UiImage("SlotUnlockPopup", canvas, 540, 960, false));
        Set(ui, "slotUnLockTrans", slotPopup);
        Set(ui, "slotUnLockBuyObj", UiButton("SlotUnlockBuy", slotPopup, ui.BuySlotUnLock, 0, -200).gameObject);
        Set(ui, "slotUnLockCantBuyObj", UiText("SlotUnlockBought", slotPopup, "UNLOCKED", 0, -200).gameObject);
        UiButton("SlotUnlockClose", slotPopup, ui.SlotPopupOff, 400, 400);

        // Debug settings popup
        TempSettingPopup temp = UiImage("TempSetting", canvas, 540, 960, false).gameObject.AddComponent<TempSettingPopup>();
        // This assignment fills the variable captured by the SettingOpen and SettingClose lambdas.
        setting = temp.gameObject;
        temp.player = submarine;
        temp.pad = touch;
        temp.dc = defaultCannon;
        // The fields sit at y 300, 150 and 0. UiInput's wrapper drops the typed text and calls
        // each setter with no argument.
        Set(temp, "playerMaxSpeed", UiInput("MaxSpeed", temp.transform, temp.SetPlayerMaxSpeed, 300));
        Set(temp, "playerForcePower", UiInput("ForcePower", temp.transform, temp.SetPlayerForcePower, 150));
        Set(temp, "toosacheLiveTime", UiInput("ShotLifeTime", temp.transform, temp.SetProjectileLiveTime, 0));
        // The toggle's listener ignores the new value and calls SetControlToggle.
        Toggle reverse = UiNode("ReverseToggle", temp.transform, 0, -150).gameObject.AddComponent<Toggle>();
        reverse.onValueChanged.AddListener(on => temp.SetControlToggle());
        Set(temp, "controlToggle", reverse);
        UiButton("ResetScene", temp.transform, ui.Reset, 0, -300);
        UiButton("SettingClose", temp.transform, () => setting.SetActive(false), 400, 400);

        // Blocks over everything
        ui.touchBlockObj = UiImage("TouchBlock", canvas, 540, 960).gameObject;
        ui.loadingTouchBlockObj = UiImage("LoadingBlock", canvas, 540, 960, false).gameObject;
    }

    /// <summary>The Upgrade grid's plane slot: its button, frame, icon, name, equipped mark and lock.</summary>
    static GameObject PlaneSlotPrefab()
    {
        // Built under prefabs, and its Frame image is the button's target graphic. Named matches
        // clones of it by "PlaneSlot" plus their myCannonType.
        RectTransform root = UiNode("PlaneSlot", prefabs);
        CanvasGroup group = root.gameObject.AddComponent<CanvasGroup>();
        Button button = root.gameObject.AddComponent<Button>();
        Image frame = UiImage("Frame", root);
        button.targetGraphic = frame;
        UI_AllPlaneSlot slot = root.gameObject.AddComponent<UI_AllPlaneSlot>();
        root.gameObject.AddComponent<UI_AllPlaneSlotDragAndDrop>();
        slot.myButton = button;
        Set(slot, "myImage", frame);
        Set(slot, "myImagetrans", RT(frame));
        Set(slot, "myImage2", UiImage("Glow", frame.transform));
        Set(slot, "myIconImg", UiImage("Icon", frame.transform));
        Set(slot, "myNameText", UiText("Name", frame.transform, "", 0, -60));
        Set(slot, "myCanvasGroup", group);
        Set(slot, "planeModelTrans", UiNode("Model", frame.transform));
        Set(slot, "equipdObj", UiImage("Equipped", frame.transform).gameObject);
        Set(slot, "rockObj", UiImage("Lock", frame.transform).gameObject);
        return root.gameObject;
    }

    // ---- UI pieces ----

    static RectTransform RT(Component c)
    {
        // The cast assumes the component's transform is a RectTransform, which holds for every
        // node made by UiNode.
        return (RectTransform)c.transform;
    }

    static RectTransform UiNode(string name, Transform parent, float x = 0, float y = 0, bool active = true)
    {
        // The object is created through Make, then given a RectTransform positioned relative to
        // its parent.
        GameObject go = Make(name, parent);
        RectTransform rt = go.AddComponent<RectTransform>();
        rt.anchoredPosition = new Vector2(x, y);
        // The object is deactivated only after its components are added, so nodes built inactive
        // still get their components.
        go.SetActive(active);
        return rt;
    }

    static Image UiImage(string name, Transform parent, float x = 0, float y = 0, bool active = true)
    {
        return UiNode(name, parent, x, y, active).gameObject.AddComponent<Image>();
    }

    static Text UiText(string name, Transform parent, string text = "", float x = 0, float y = 0)
    {
        // Text nodes take no active flag and are always built active.
        Text t = UiNode(name, parent, x, y).gameObject.AddComponent<Text>();
        t.text = text;
        return t;
    }

    static Button UiButton(string name, Transform parent, UnityAction click, float x = 0, float y = 0, bool active = true)
    {
        Image img = UiImage(name, parent, x, y, active);
        Button b = img.gameObject.AddComponent<Button>();
        b.targetGraphic = img;
        // A null click adds no listener, so the caller can add its own later, as the status and
        // old-slot buttons do.
        if (click != null)
        {
            b.onClick.AddListener(click);
        }
        return b;
    }

    static InputField UiInput(string name, Transform parent, UnityAction endEdit, float y)
    {
        // Input fields always sit at x 0. The wrapper drops the typed text and calls endEdit with
        // no argument.
        InputField field = UiImage(name, parent, 0, y).gameObject.AddComponent<InputField>();
        field.onEndEdit.AddListener(text => endEdit());
        return field;
    }

    /// <summary>A screen: a full-canvas node with its CanvasGroup, set into UIManager's two fields.</summary>
    static Transform UiScreen(string name, Transform parent, bool active, string objField, string groupField)
    {
        // The screen node sits at 0, 0 of its parent and carries a CanvasGroup. Its object and its
        // group are written into the two named UIManager fields, and its transform is returned so
        // children can be placed on it.
        CanvasGroup group = UiNode(name, parent, 0, 0, active).gameObject.AddComponent<CanvasGroup>();
        Set(uiManager, objField, group.gameObject);
        Set(uiManager, groupField, group);
        return group.transform;
    }
}
