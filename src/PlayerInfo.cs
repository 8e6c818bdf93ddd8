/*
 * Keeps the player's persistent progress (best score, coins, audio settings, purchase flags, and
 * each cannon's ownership and levels) in one MySaveData struct, plus a few loose flags stored
 * under their own ObscuredPrefs keys. Awake restores everything. It reads the flags from their
 * keys, then either Base64-decodes and binary-deserializes the MYDATA string or builds fresh
 * defaults when that key is absent. Mutating methods change myData and then call SaveData, which
 * serializes the whole struct again and writes it back, so every change persists the full record.
 * GetCannonData hands out a reference into myData, so callers can edit a cannon's fields in place
 * before saving.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;
using DG.Tweening.Plugins.Options;
using UnityEngine.Purchasing;
using CodeStage.AntiCheat.ObscuredTypes;
using System.Runtime.Serialization.Formatters.Binary;
using System.IO;
using System.Runtime.Serialization.Formatters;

public class PlayerInfo : MonoBehaviour {
    #region PlayerInfo

    private static PlayerInfo sInstance = null;
    /// <summary>
    /// Returns whichever instance Awake last registered. If none exists yet, it creates an empty
    /// GameObject with a new PlayerInfo; AddComponent runs that component's Awake at once, so data
    /// is loaded, but its serialized sprite fields are unassigned and icon lookups return null.
    /// </summary>
    public static PlayerInfo Instance
    {
        get
        {
            if(sInstance == null)
            {
                GameObject playerInfo = new GameObject("_PlayerInfo");
                sInstance = playerInfo.AddComponent<PlayerInfo>();
            }
            return sInstance;
        }
        private set
        {

        }
    }
    /// <summary>
    /// Plain int mirror of myData.myCoin, refreshed in Awake and AddCoin; only this class can set
    /// it.
    /// </summary>
    public int ShowCoin
    {
        get;
        private set;
    }

    [Header("Sprites")]
    [SerializeField]
    private Sprite subNormalSprite;
    [SerializeField]
    private Sprite subSplashSprite;
    [SerializeField]
    private Sprite subGuideSprite;
    [SerializeField]
    private Sprite subRotateSprite;
    [SerializeField]
    private Sprite subStraightSprite;
    [SerializeField]
    private Sprite subRushSprite;
    [SerializeField]
    private Sprite subVSprite;
    [SerializeField]
    private Sprite subShieldSprite;
    [SerializeField]
    private Sprite subBarrierSprite;
    [SerializeField]
    private Sprite subDrillSprite;
    [SerializeField]
    private Sprite subSatelliteSprite;
    [SerializeField]
    private Sprite subLaserSprite;
    [SerializeField]
    private Sprite subThunderSprite;
    #endregion

    /// <summary>
    /// Both start true and are cleared by ShowTutorial and ShowHowToPlay; Awake overwrites them
    /// from their stored keys.
    /// </summary>
    public bool tutorialShow = true;
    public bool howToPlayShow = true;

    const string MYDATA = "MyData";

    /// <summary>
    /// A value type, so changes must be made on this field itself or through the ref from
    /// GetCannonData, then persisted with SaveData.
    /// </summary>
    public MySaveData myData;

    #region RatePopup

    public bool watchRatePopup;
    const string WATCHRATEPOPUP = "WATCHRATEPOPUP";
    /// <summary>
    /// Counts game starts until the rate popup has been seen; after that GameStartCountForRate
    /// leaves it unchanged.
    /// </summary>
    public int gamestartCountForRate;

    public void ShowRatePopup()
    {
        watchRatePopup = true;
        ObscuredPrefs.SetBool(WATCHRATEPOPUP, watchRatePopup);
    }

    public void GameStartCountForRate()
    {
        // Once the popup has been seen, the count freezes at its last value and is not written
        // again.
        if (watchRatePopup)
            return;

        gamestartCountForRate++;

        ObscuredPrefs.SetInt("GAMESTARTCOUNT", gamestartCountForRate);
    }
    #endregion

    public void ShowTutorial()
    {
        tutorialShow = false;
        ObscuredPrefs.SetBool("TUTORIAL", tutorialShow);
    }

    public void ShowHowToPlay()
    {
        howToPlayShow = false;
        ObscuredPrefs.SetBool("HOWTOPLAY", howToPlayShow);
    }

    public List<ESUBCANNON> cannonSortList = new List<ESUBCANNON>();

    /// <summary>
    /// 씬에 있는 PlayerInfo(스프라이트를 가진 것)가 Instance가 되고, 저장된 정보를 불러온다.
    /// </summary>
    void Awake()
    {
        // Whichever PlayerInfo runs Awake last becomes the instance, including one created by the
        // Instance getter.
        sInstance = this;

        // On a first run the defaults apply: tutorial and how-to-play shown, rate popup not seen,
        // zero game starts.
        tutorialShow = ObscuredPrefs.GetBool("TUTORIAL", true);
        howToPlayShow = ObscuredPrefs.GetBool("HOWTOPLAY", true);
        watchRatePopup = ObscuredPrefs.GetBool(WATCHRATEPOPUP, false);
        gamestartCountForRate = ObscuredPrefs.GetInt("GAMESTARTCOUNT", 0);

        if (ObscuredPrefs.HasKey(MYDATA))
        {
            // SaveData가 저장한 Base64를 다시 MySaveData로 (뒤에 붙은 0 바이트는 읽지 않는다)
            BinaryFormatter bf = new BinaryFormatter();
            MemoryStream mStream = new MemoryStream(Convert.FromBase64String(ObscuredPrefs.GetString(MYDATA)));
            myData = (MySaveData)bf.Deserialize(mStream);
        }
        else
        {
            // A fresh record has zero coins and score, sound and music on, only cannonDefault
            // owned, subCanEquipCount 3 and a five-element subEquip array.
            myData = new MySaveData(0);
            // 빈 슬롯은 NONE_END (0은 NORMAL 이라서)
            for (int i = 0; i < myData.subEquip.Length; i++)
            {
                myData.subEquip[i] = ESUBCANNON.NONE_END;
            }
        }
        // Keeps the display value in step with the loaded coin total.
        ShowCoin = myData.myCoin;
    }

    // 게임 오버시: 최고 점수, 이번 판에 얻은 코인 저장
    public void ScoreSave()
    {
        // Only a strictly higher score replaces bestScore; a tie leaves it unchanged.
        if (GameManager.Instance.score > myData.bestScore)
        {
            myData.bestScore = GameManager.Instance.score;
        }
        // Passing true lets the coin-doubling purchase apply, and AddCoin saves, so the new best
        // score is written in the same call.
        AddCoin(GameManager.Instance.gameGetCoin, true);
    }

    /// <summary>
    /// isX2가 true면 코인 2배 상품을 산 경우 두 배로 준다. 음수면 쓴다.
    /// </summary>
    public void AddCoin(int coin, bool isX2)
    {
        // Doubling needs both the caller's flag and the purchased isCoinX2. For example, 150 coins
        // with both true adds 300, and -100 with both true subtracts 200.
        if (isX2 && myData.isCoinX2)
        {
            coin *= 2;
        }
        myData.myCoin = myData.myCoin + coin;
        ShowCoin = myData.myCoin;
        SaveData();
    }

    /// <summary>
    /// Each audio toggle sets one flag and saves the whole record immediately.
    /// </summary>
    public void SoundOn()
    {
        myData.isSoundOn = true;
        SaveData();
    }
    public void SoundOff()
    {
        myData.isSoundOn = false;
        SaveData();
    }
    public void MusicOn()
    {
        myData.isMusicOn = true;
        SaveData();
    }
    public void MusicOff()
    {
        myData.isMusicOn = false;
        SaveData();
    }

    /// <summary>
    /// 함재기의 CannonData. NORMAL은 subDefaultCannon, NONE_END는 잠수함 자신의 cannonDefault.
    /// </summary>
    public ref CannonData GetCannonData(ESUBCANNON subType)
    {
        // Returns a ref into myData, so assignments through it change the stored struct rather
        // than a copy. Any value without a case, including NONE_END, falls back to cannonDefault,
        // the one cannon owned from the start.
        switch (subType)
        {
            case ESUBCANNON.NORMAL:
                return ref myData.subDefaultCannon;
            case ESUBCANNON.SPLASH:
                return ref myData.subSplashCannon;
            case ESUBCANNON.GUIDE:
                return ref myData.subGuideCannon;
            case ESUBCANNON.STRAIGHT:
                return ref myData.subStraightCannon;
            case ESUBCANNON.ROTATE:
                return ref myData.subRotateCannon;
            case ESUBCANNON.RUSH:
                return ref myData.subRushCannon;
            case ESUBCANNON.V:
                return ref myData.subVCannon;
            case ESUBCANNON.SHIELD:
                return ref myData.subShieldCannon;
            case ESUBCANNON.BARRIER:
                return ref myData.subBarrierCannon;
            case ESUBCANNON.LASER:
                return ref myData.subLaserCannon;
            case ESUBCANNON.SATELLITE:
                return ref myData.subSatelliteCannon;
            case ESUBCANNON.THUNDER:
                return ref myData.subThunderCannon;
        }
        return ref myData.cannonDefault;
    }

    public bool GetSubCannonHave(ESUBCANNON subType)
    {
        // NONE_END is ruled out first because it maps to cannonDefault, which is owned from the
        // start and would otherwise report true; the && skips the lookup for it.
        return subType != ESUBCANNON.NONE_END && GetCannonData(subType).cannon_have;
    }

    // 함재기를 가진다 (코인 구매, 인앱 구매)
    public void GetSubCannon(ESUBCANNON subType)
    {
        // Writes through the returned ref; with NONE_END or any unlisted type this marks
        // cannonDefault instead.
        GetCannonData(subType).cannon_have = true;
        SaveData();
    }

    // 공격력: 파워 레벨 (레벨 1 = 1)
    public float GetSubCannonDamage(ESUBCANNON subType)
    {
        return GetCannonData(subType).level_power;
    }

    // 연료: 연료 레벨 x 100
    public float GetSubCannonFuel(ESUBCANNON subType)
    {
        // For example, level_fuel 3 gives 300, and a fresh cannon at level 1 gives 100.
        return GetCannonData(subType).level_fuel * 100f;
    }


    /// <summary>
    /// Serializes all of myData, Base64-encodes it, stores it under MYDATA and flushes with
    /// ObscuredPrefs.Save; Awake reverses these steps. GetBuffer hands over the stream's whole
    /// internal array, so the stored string can carry unused bytes after the serialized object.
    /// </summary>
    public void SaveData()
    {

        // MySaveData 클래스정보(데이터를)
        BinaryFormatter bf = new BinaryFormatter();
        // binary 화 시켜서 그냥 메모리 스트림에 담아라
        MemoryStream mStream = new MemoryStream();
        // 그 정보(클래스정보, 바이너리화시킨 메모리스트림)
        bf.Serialize(mStream, myData);

        ObscuredPrefs.SetString(MYDATA, Convert.ToBase64String(mStream.GetBuffer()));
        ObscuredPrefs.Save();
    }

    /// <summary>
    /// Several display names differ from the enum names: STRAIGHT shows GHOST, RUSH shows DASH,
    /// SHIELD shows BOMB and THUNDER shows LIGHTNING. Unlisted values, including NONE_END, return
    /// an empty string.
    /// </summary>
    public string GetSubCannonName(ESUBCANNON subType)
    {
        string temp = string.Empty;

        switch (subType)
        {
            case ESUBCANNON.NORMAL://
                temp = "NORMAL";
                break;
            case ESUBCANNON.SPLASH://
                temp = "SPLASH";
                break;
            case ESUBCANNON.GUIDE://
                temp = "GUIDE";
                break;
            case ESUBCANNON.STRAIGHT://
                temp = "GHOST";
                break;
            case ESUBCANNON.ROTATE://
                temp = "ROTATE";
                break;
            case ESUBCANNON.RUSH://
                temp = "DASH";
                break;
            case ESUBCANNON.V://
                temp = "V";
                break;
            case ESUBCANNON.SHIELD://
                temp = "BOMB";
                break;
            case ESUBCANNON.BARRIER://
                temp = "BARRIER";
                break;
            case ESUBCANNON.LASER://
                temp = "LASER";
                break;
            case ESUBCANNON.SATELLITE://
                temp = "SATELLITE";
                break;
            case ESUBCANNON.THUNDER://
                temp = "LIGHTNING";
                break;
        }
        return temp;
    }

    /// <summary>
    /// Maps each listed type to its inspector-assigned sprite; unlisted values, including NONE_END,
    /// return null.
    /// </summary>
    public Sprite GetSubCannonIconSprite(ESUBCANNON subType)
    {
        Sprite temp = null;
        switch (subType)
        {
            case ESUBCANNON.NORMAL://
                temp = subNormalSprite;
                break;
            case ESUBCANNON.SPLASH://
                temp = subSplashSprite;
                break;
            case ESUBCANNON.GUIDE://
                temp = subGuideSprite;
                break;
            case ESUBCANNON.STRAIGHT://
                temp = subStraightSprite;
                break;
            case ESUBCANNON.ROTATE://
                temp = subRotateSprite;
                break;
            case ESUBCANNON.RUSH://
                temp = subRushSprite;
                break;
            case ESUBCANNON.V://
                temp = subVSprite;
                break;
            case ESUBCANNON.SHIELD://
                temp = subShieldSprite;
                break;
            case ESUBCANNON.BARRIER://
                temp = subBarrierSprite;
                break;
            case ESUBCANNON.SATELLITE://
                temp = subSatelliteSprite;
                break;
            case ESUBCANNON.LASER://
                temp = subLaserSprite;
                break;
            case ESUBCANNON.THUNDER://
                temp = subThunderSprite;
                break;
        }
        return temp;
    }
}

/// <summary>
/// Written whole by BinaryFormatter, so adding, renaming or retyping fields changes the binary
/// layout that Awake reads back from earlier saves.
/// </summary>
[Serializable]
public struct MySaveData
{
    public int bestScore;

    public ObscuredInt myCoin;
    public CannonData cannonDefault;
    public CannonData subDefaultCannon;
    public CannonData subSplashCannon;
    public CannonData subGuideCannon;
    public CannonData subStraightCannon;
    public CannonData subRotateCannon;
    public CannonData subRushCannon;
    public CannonData subVCannon;
    public CannonData subShieldCannon;
    public CannonData subBarrierCannon;
    public CannonData subSatelliteCannon;
    public CannonData subLaserCannon;
    public CannonData subThunderCannon;

    public bool isMusicOn;
    public bool isSoundOn;
    public bool isCoinX2;
    public bool isRemoveAds;

    public ESUBCANNON equippedSubCannon;

    /// <summary>
    /// Five slots are allocated, while subCanEquipCount starts at 3.
    /// </summary>
    public ESUBCANNON[] subEquip;
    public ObscuredInt subCanEquipCount;

    /// <summary>
    /// The argument is never read. Calling this constructor still sets every field, whereas
    /// default(MySaveData) would leave subEquip null and every flag false, sound and music
    /// included.
    /// </summary>
    public MySaveData(int i = 0)
    {
        myCoin = 0;

        bestScore = 0;

        // Passing 1 makes cannonDefault owned; every sub cannon, NORMAL included, starts unowned.
        cannonDefault = new CannonData(1);
        subDefaultCannon = new CannonData(0);
        subSplashCannon = new CannonData(0);
        subGuideCannon = new CannonData(0);
        subStraightCannon = new CannonData(0);
        subRotateCannon = new CannonData(0);
        subRushCannon = new CannonData(0);
        subVCannon = new CannonData(0);
        subShieldCannon = new CannonData(0);
        subBarrierCannon = new CannonData(0);
        subSatelliteCannon = new CannonData(0);
        subLaserCannon = new CannonData(0);
        subThunderCannon = new CannonData(0);

        isMusicOn = true;
        isSoundOn = true;
        isCoinX2 = false;
        isRemoveAds = false;

        equippedSubCannon = ESUBCANNON.NORMAL;

        subCanEquipCount = 3;

        subEquip = new ESUBCANNON[5];
    }
}

/// <summary>
/// Per-cannon ownership, prices and four upgrade levels with their maxima; flags and levels use
/// obscured types while prices stay plain ints.
/// </summary>
[System.Serializable]
public struct CannonData
{
    public ObscuredBool cannon_have;
    public ObscuredBool cannon_equiped;
    public int buyPrice;
    public int startPrice;
    public int intervalPrice;
    public int intervalPricePlusNum;
    public int intervalPriceMultiple;
    public float inappPrice;
    public bool isInappCannon;

    public ObscuredInt level_fuel;
    public ObscuredInt level_power;
    public ObscuredInt level_liveTime;
    public ObscuredInt level_fireNum;

    public ObscuredInt level_max_fuel;
    public ObscuredInt level_max_power;
    public ObscuredInt level_max_liveTime;
    public ObscuredInt level_max_fireNum;
    public CannonData(int i = 0)
    {
        // Only i == 1 grants ownership; any other value leaves the cannon unowned.
        if (i == 1)
        {
            cannon_have = true;
        }
        else
        {
            cannon_have = false;
        }

        cannon_equiped = false;

        // Apart from ownership, every cannon starts with the same numbers: levels at 1, maxima at
        // 0 and the same prices.
        level_fuel = 1;
        level_power = 1;
        level_liveTime = 1;
        level_fireNum = 1;

        level_max_power = 0;
        level_max_liveTime = 0;
        level_max_fireNum = 0;
        level_max_fuel = 0;

        buyPrice = 1000;
        startPrice = 500;
        intervalPrice = 100;
        intervalPricePlusNum = 5;
        intervalPriceMultiple = 3;

        isInappCannon = false;
        inappPrice = 1.99f;
    }
}
