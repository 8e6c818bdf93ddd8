/*
 * Applies store purchases to saved player data and reports whether each package counts as owned.
 * ProcessPurchase maps a product id to its effects, saves, plays a sound, refreshes the store UI
 * and releases the loading block. The package checks read the same data, so UIManager.CheckInapp
 * shows the new state. Plane purchases rely on inappPlanes and PlaneIds keeping the same order.
 */
using System;
using UnityEngine;
using UnityEngine.Purchasing;

public partial class IapManager
{
    // 패키지 A : 광고 제거 + 코인 2배
    public bool IsPackage01Bought()
    {
        // True only when both flags are set, whether they came from the package or from two
        // separate purchases.
        return PlayerInfo.Instance.myData.isRemoveAds && PlayerInfo.Instance.myData.isCoinX2;
    }

    // 패키지 B : 슬롯 해제 + 인앱 함재기 전부
    public bool IsPackage02Bought()
    {
        // More than three slots means the slot unlock; every plane in inappPlanes must also be
        // owned, and once result is false it stays false.
        bool result = PlayerInfo.Instance.myData.subCanEquipCount > 3;
        foreach (ESUBCANNON e in inappPlanes)
        {
            result = result && PlayerInfo.Instance.GetSubCannonHave(e);
        }
        return result;
    }

    // BuyPlane에서 파는 함재기 (아이디는 PlaneIds 순서)
    private static readonly ESUBCANNON[] inappPlanes = { ESUBCANNON.SPLASH, ESUBCANNON.SHIELD, ESUBCANNON.GUIDE, ESUBCANNON.RUSH, ESUBCANNON.BARRIER, ESUBCANNON.SATELLITE, ESUBCANNON.STRAIGHT, ESUBCANNON.THUNDER };
    /// <summary>
    /// Index i here matches index i of inappPlanes, e.g. inapp_get_dash at 3 grants RUSH and
    /// inapp_get_lightning at 7 grants THUNDER.
    /// </summary>
    private string[] PlaneIds()
    {
        return new string[] { inapp_get_splash, inapp_get_shield, inapp_get_guide, inapp_get_dash, inapp_get_barrier, inapp_get_satellite, inapp_get_straight, inapp_get_lightning };
    }

    /// <summary>
    /// 구매가 끝나면 불린다 (IStoreListener). 상품을 주고 저장, UI 갱신, 로딩 블락 해제.
    /// </summary>
    public PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs args)
    {
        string id = args.purchasedProduct.definition.id;
        Debug.Log("ProcessPurchase : " + id);
        PlayerInfo info = PlayerInfo.Instance;

        // Package ids pass several of these checks, so package 01 sets both coin doubling and ad
        // removal.
        if (id == inapp_coinx2 || id == inapp_package_01)
        {
            info.myData.isCoinX2 = true;
        }
        if (id == inapp_no_ads || id == inapp_package_01)
        {
            info.myData.isRemoveAds = true;
            ADSManager.Instance.LineBannerOff();
        }
        if (id == inapp_slot_unlock || id == inapp_package_02)
        {
            info.myData.subCanEquipCount = 4;
        }
        // IndexOf gives -1 for any id outside PlaneIds, so no single plane matches; package 02
        // alone grants all eight.
        int planeNum = Array.IndexOf(PlaneIds(), id);
        for (int i = 0; i < inappPlanes.Length; i++)
        {
            if (i == planeNum || id == inapp_package_02)
            {
                info.GetSubCannon(inappPlanes[i]);
            }
        }
        // Saved before the UI refresh, so CheckInapp reads the updated data.
        info.SaveData();

        AudioManager.Instance.PlaySFX("ui_inapp_buy");
        UIManager.Instance.CheckInapp();
        if (loadingBlockOff != null)          // 로딩 블락이 OFF 될떄
        {
            loadingBlockOff.Invoke();
        }
        // Complete tells Unity IAP the purchase is finished, so it is not delivered again.
        return PurchaseProcessingResult.Complete;
    }
}
