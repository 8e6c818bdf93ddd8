using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

/// <summary>
/// Firing and the start of a round: the equipped planes are built here.
/// </summary>
public partial class Submarine
{
    public void FireStart()
    {
        foreach (Cannon c in myCannons)
        {
            c.FireStart();
        }
    }

    public void FireStop()
    {
        foreach (Cannon c in myCannons)
        {
            c.FireStop();
        }
    }

    /// <summary>
    /// A new round: alive again, the equipped and owned planes built as children (only the first
    /// active), the icons laid out, and the fuel drain started.
    /// </summary>
    public void Reset()
    {
        // 이전 라운드의 연료 소모, 깜빡임 코루틴 정리
        StopAllCoroutines();
        isDie = false;
        isInvincible = false;
        isRushInvincible = false;
        cantControl = false;
        rigidbody2D.velocity = Vector2.zero;
        prevPos = transform.position;
        // DieDirection이 숨긴 모델과 켠 파티클을 되돌림
        modelTrans.DOKill();
        modelTrans.gameObject.SetActive(true);
        dieParticle.SetActive(false);

        MySaveData data = PlayerInfo.Instance.myData;
        for (int i = 0; i < data.subCanEquipCount; i++)
        {
            ESUBCANNON type = data.subEquip[i];
            if (!PlayerInfo.Instance.GetSubCannonHave(type))
            {
                continue;
            }
            GameObject go = Instantiate(GetSubCannonObj(type), transform);
            go.SetActive(selectedCannon.Count == 0);
            selectedCannon.Add(go);
            selectedCannonType.Add(type);
        }

        // 선택 UI: 첫 번째가 앞(x 50), 나머지는 20씩 뒤로 (NextSubCannonOn이 이 배치를 당겨옴)
        for (int i = 0; i < subCannonIconTrans.Length; i++)
        {
            RectTransform iconTrans = subCannonIconTrans[i];
            iconTrans.DOKill();
            iconTrans.gameObject.SetActive(i < selectedCannon.Count);
            iconTrans.anchoredPosition = new Vector2(i == 0 ? 50 : 40 - 20 * i, iconTrans.anchoredPosition.y);
            iconTrans.localScale = Vector3.one * (i == 0 ? 1f : 0.9f);
            iconTrans.SetAsFirstSibling();
            subCannonIconImages[i].sprite = i < selectedCannon.Count ? PlayerInfo.Instance.GetSubCannonIconSprite(selectedCannonType[i]) : null;
            foreach (Image img in iconTrans.GetComponentsInChildren<Image>())
            {
                img.color = Color.white;
            }
        }

        selectSubNum = 0;
        currentSubCannon = selectedCannon.Count > 0 ? selectedCannonType[0] : ESUBCANNON.NONE_END;
        myCannons = GetComponentsInChildren<Cannon>();
        fuelNow = fuelMax;
        SetNewSubCannonFuel();
        StartCoroutine(DownFuelCoroutine());
    }

    GameObject GetSubCannonObj(ESUBCANNON type)
    {
        switch (type)
        {
            case ESUBCANNON.SPLASH:
                return subSplashObj;
            case ESUBCANNON.GUIDE:
                return subGuideObj;
            case ESUBCANNON.STRAIGHT:
                return subStraightObj;
            case ESUBCANNON.ROTATE:
                return subRotateObj;
            case ESUBCANNON.RUSH:
                return subRushObj;
            case ESUBCANNON.V:
                return subVObj;
            case ESUBCANNON.SHIELD:
                return subShieldObj;
            case ESUBCANNON.BARRIER:
                return subBarrierObj;
            case ESUBCANNON.LASER:
                return subLaserObj;
            case ESUBCANNON.SATELLITE:
                return subSatelliteObj;
            case ESUBCANNON.THUNDER:
                return subThunderObj;
        }
        return subNormalObj;
    }
}
