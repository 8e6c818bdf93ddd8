/*
 * Drives the player submarine. AddForce pushes its rigidbody, FixedUpdate caps the speed and
 * Update turns the model toward its travel direction. Fuel drains over time and loses 20% of the
 * maximum per hit. At zero, NextSubCannonOn throws off the current sub cannon and activates the
 * next with a refilled tank; if none is left, the submarine dies. Rush mode locks control and
 * holds a fixed speed for a set time.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public partial class Submarine : MonoBehaviour
{
    public static Submarine Instance;
    /// <summary>
    /// Set by Die; it ends DownFuelCoroutine and makes NextSubCannonOn return false.
    /// </summary>
    public bool isDie
    {
        get; private set;
    }
    [HideInInspector]
    public bool isMoving { get; private set; }
    [HideInInspector]
    Rigidbody2D rigidbody2D;
    [HideInInspector]
    Transform transform;

    [SerializeField]
    Transform modelTrans;
    [SerializeField]
    Image[] subCannonIconImages;
    [SerializeField]
    RectTransform[] subCannonIconTrans;
    AudioSource audioSource;

    [SerializeField]
    Cannon[] myCannons;
    public SpriteRenderer[] spriteRenderers;
    [SerializeField]
    GameObject dieParticle;

    /// <summary>
    /// Either flag makes HitAfterInvincible return early. isInvincible is cleared when
    /// BlinkSpriteRenderer ends; isRushInvincible is cleared by NextSubCannonOn.
    /// </summary>
    public bool isInvincible;
    public bool isRushInvincible;
    public ParticleSystem exploParticleSystem;
    bool cantControl = false;

    Vector3 prevPos = Vector3.zero;

    [Header("subCannons")]
    public GameObject subNormalObj;
    public GameObject subGuideObj;
    public GameObject subStraightObj;
    public GameObject subSplashObj;
    public GameObject subRotateObj;
    public GameObject subRushObj;
    public GameObject subVObj;
    public GameObject subShieldObj;
    public GameObject subBarrierObj;
    public GameObject subDrillObj;
    public GameObject subSatelliteObj;
    public GameObject subLaserObj;
    public GameObject subThunderObj;


    [SerializeField]
    public float addForcePower = 80;

    public float maxSpeed = 2f;

    // Fuel
    float fuelNow = 100f;
    /// <summary>
    /// fuelNow is reset to this on each OnEnable and kept between 0 and fuelMax.
    /// SetNewSubCannonFuel replaces both values with the new sub cannon's fuel.
    /// </summary>
    public float fuelMax = 100f;
    float fuelMinusPerSec = 1f;

    float subCannonFuelNow = 20f;
    float subCannonFuelMax = 20f;

    /// <summary>
    /// Fuel particle colour saved before it changes; BlinkSpriteRenderer puts it back one frame
    /// later.
    /// </summary>
    Color prevColor;


    public List<GameObject> selectedCannon = new List<GameObject>();
    /// <summary>
    /// selectSubNum indexes both this list and selectedCannon, so entry i of each describes the
    /// same sub cannon.
    /// </summary>
    List<ESUBCANNON> selectedCannonType = new List<ESUBCANNON>();

    /// <summary>
    /// Holds one object. When the 4 s Invoke fires, DestroyWeaponObj destroys whatever it holds at
    /// that moment and clears it.
    /// </summary>
    GameObject reserveDestroyObj = null;
    int selectSubNum = 0;
    public ESUBCANNON currentSubCannon;
    private void Awake()
    {
        Instance = this;
        rigidbody2D = GetComponent<Rigidbody2D>();
        transform = GetComponent<Transform>();
        myCannons = GetComponentsInChildren<Cannon>();
        audioSource = GetComponent<AudioSource>();
    }
    private void OnEnable()
    {
        prevPos = transform.position;
        fuelNow = fuelMax;
    }
    private void Start()
    {
    }
    public void AddForce(Vector2 velo)
    {
        if (cantControl)
        {
            return;
        }
        // Input is scaled by addForcePower, e.g. (0,1) with the default 80 gives an upward force
        // of 80.
        rigidbody2D.AddForce(velo * addForcePower);
    }
    private void Update()
    {
        if (Input.GetKeyDown(KeyCode.A))
        {
            Die();
        }   
        Vector3 currPos = transform.position;
        if (prevPos != currPos)
        {
            Vector3 dir = prevPos - currPos;
            dir.Normalize();
            // Vector3.Lerp clamps its factor to 1, and deltaTime × 1000 is about 16.7 at 60 fps,
            // so the model in practice snaps to face its travel direction.
            modelTrans.up = Vector3.Lerp(modelTrans.up, -dir, Time.deltaTime * 1000f);
        }
        prevPos = currPos;
    }
    public void FireReStart()
    {
        FireStop();
        FireStart();
    }
    private void FixedUpdate()
    {
        Vector2 velo = rigidbody2D.velocity;
        float speed = velo.magnitude;

        // Keeps the direction and trims the length, e.g. velocity (3,4) with speed 5 and maxSpeed
        // 2 becomes (1.2,1.6).
        if (speed > maxSpeed)
        {

            rigidbody2D.velocity = rigidbody2D.velocity.normalized * maxSpeed;
        }
    }
    /// <summary>
    /// Fuel drains 1 per second, so a full tank of 100 lasts 100 s. When it hits zero the next sub
    /// cannon takes over, or the submarine dies if there is none. The drain ends with the submarine.
    /// </summary>
    IEnumerator DownFuelCoroutine()
    {
        while (!isDie)
        {
            fuelNow -= (fuelMinusPerSec * Time.deltaTime);
            if (fuelNow <= 0)
            {
                // If NextSubCannonOn succeeds, it has already refilled fuelNow through
                // SetNewSubCannonFuel, so the drain carries on with the new tank.
                fuelNow = 0;
                if (!NextSubCannonOn())
                {
                    Die();
                }
                else if (UIManager.Instance.touchPanel.touchID != -99)
                {
                    FireReStart();
                }
            }
            UIManager.Instance.SetFuelGaugeFillAmount(fuelNow / fuelMax);
            yield return null;
        }
    }

    public void AddFuel(float amount)
    {
        if (!GameManager.Instance.isGameStart)
        {
            return;
        }
        if (currentSubCannon == ESUBCANNON.RUSH)
        {
            // With the RUSH sub cannon, a pickup counts half, e.g. 20 adds 10; the sum is then
            // capped at fuelMax.
            fuelNow += amount * 0.5f;
        }
        else
        {
            fuelNow += amount;
        }

        fuelNow = Mathf.Min(fuelMax, fuelNow);
        UIManager.Instance.SetFuelGaugeFillAmount(fuelNow / fuelMax);
    }
    public void HitAfterInvincible()
    {
        if (isInvincible || isRushInvincible)
        {
            return;
        }
        AudioManager.Instance.PlaySFX("plane_hit");
        isInvincible = true;
        GameManager.Instance.ShakeCamera();
        UIManager.Instance.BloodScreenOn();
        // Each hit costs 20% of fuelMax, e.g. 20 of 100, so five hits empty a full tank. At 15
        // fuel, a hit would reach -5, which is clamped to 0 and triggers the cannon change.
        fuelNow -= fuelMax * 0.2f;
        if (fuelNow <= 0)
        {
            fuelNow = 0;
            if (!NextSubCannonOn())
            {
                Die();
            }
            else
            {
                if (UIManager.Instance.touchPanel.touchID != -99)
                {
                    FireReStart();
                }
            }
        }
        prevColor = UIManager.Instance.fuelParticleSystem.startColor;
        // The fuel particles turn red for one frame; BlinkSpriteRenderer waits a frame before
        // restoring prevColor.
        UIManager.Instance.fuelParticleSystem.startColor = myColor.GetColor(228, 0, 18, 255);
        UIManager.Instance.SetFuelGaugeFillAmount(fuelNow / fuelMax);
        StartCoroutine(BlinkSpriteRenderer());
    }

    public void InvincibleReturn()
    {
        isInvincible= false;
    }
    IEnumerator BlinkSpriteRenderer()
    {
        yield return null;
        UIManager.Instance.fuelParticleSystem.startColor = prevColor;
        WaitForSeconds wait = new WaitForSeconds(0.3f);
        spriteRenderers = GetComponentsInChildren<SpriteRenderer>();
        // Three rounds 0.3 s apart; each fades every sprite out over 0.15 s and back in over 0.15
        // s. Invincibility therefore lasts about 0.9 s plus a frame.
        for (int j = 0; j < 3; j++)
        {
            foreach(var sr in spriteRenderers)
            {
                sr.DOColor(new Color(1, 1, 1, 0), 0.15f).OnComplete(()=>{
                    sr.DOColor(Color.white,0.15f);
                });
            }
            yield return wait;
        }
        InvincibleReturn();
    }
    void SetNewSubCannonFuel()
    {
        // Guarded by selectedCannon's count, so after the last sub cannon fuelMax and fuelNow keep
        // their values.
        if (selectedCannon.Count > selectSubNum)
        {
            fuelMax = PlayerInfo.Instance.GetSubCannonFuel(selectedCannonType[selectSubNum]);
            fuelNow = fuelMax;
        }
    }

    // Die!!
    void Die()
    {
        // A second call is ignored, so the game-over UI and the shake run only once.
        // UIManager.GameOver runs at once, while DieDirection waits for the 0.5 s delay plus the
        // 1.5 s shake.
        if (isDie)
        {
            return;
        }
        isDie = true;
        modelTrans.DOKill();
        modelTrans.DOShakePosition(1.5f, 0.15f, 100, 360, false, true).SetDelay(0.5f).OnComplete(()=>{
            DieDirection();
        });
        UIManager.Instance.GameOver();
    }
    void DieDirection()
    {
        AudioManager.Instance.PlaySFX("plane_gameover");
        modelTrans.gameObject.SetActive(false);
        dieParticle.SetActive(true);

        // Destroys every sub cannon and empties both lists.
        for (int i = 0; i < selectedCannon.Count; i++)
        {
            if (selectedCannon[i] != null)
            {
                Destroy(selectedCannon[i]);
            }
        }
        selectedCannon.Clear();
        selectedCannonType.Clear();
    }
    public bool NextSubCannonOn()
    {
        // Returns true only when another sub cannon was activated; a dead submarine gets false at
        // once.
        if (isDie)
        {
            return false;
        }
        bool result = false;
        if(isRushInvincible)
        {
            isRushInvincible = false;
        }
        // 선택 UI 애니메이션
        for(int i = 0 ; i < subCannonIconTrans.Length; i++)
        {
            // The outgoing icon slides to x 90, moves first in sibling order and then slides to
            // -50 × the cannon count, e.g. -150 with three cannons.
            if(i == selectSubNum)
            {
                subCannonIconTrans[i].DOAnchorPosX(90, 0.3f);
                subCannonIconTrans[i].SetAsFirstSibling();
                subCannonIconTrans[i].DOAnchorPosX(-50 * selectedCannon.Count, 0.4f).SetDelay(0.3f);
                subCannonIconTrans[i].DOScale(0.9f, 0.3f).SetDelay(0.3f);
                if(subCannonIconImages[i].sprite != null)
                {
                    RectTransform iconTrans = subCannonIconTrans[i];
                    Image[] iArr = subCannonIconTrans[i].GetComponentsInChildren<Image>();
                    for(int j = 0; j < iArr.Length; j++)
                    {
                        // Each image fades to transparent grey over 0.7 s. iconTrans is a per-icon
                        // local, so each callback hides its own icon.
                        iArr[j].DOColor(new Color(0.4f,0.4f,0.4f,0),0.7f).OnComplete(()=>{
                            iconTrans.gameObject.SetActive(false);
                        });
                    }
                }
            }
            else
            {
                if(subCannonIconTrans[i].anchoredPosition3D.x < 23f)
                {
                    if(subCannonIconTrans[i].anchoredPosition3D.x > 17f)
                    {
                        subCannonIconTrans[i].DOScale(1f, 0.3f).SetDelay(0.3f);
                    }

                }
                // The next icon slides to x 50 while the rest shift 20 further right.
                if (i == selectSubNum + 1)
                {
                    subCannonIconTrans[i].DOAnchorPosX(50, 0.5f).SetDelay(0.2f);
                }
                else
                {
                    subCannonIconTrans[i].DOAnchorPosX(subCannonIconTrans[i].anchoredPosition3D.x + 20, 0.5f).SetDelay(0.2f);
                }
                if(subCannonIconImages[i].sprite != null)
                {
                }
            }
        }


        if (selectedCannon.Count > selectSubNum)
        {
            // The outgoing cannon's Cannon components get OverFuelDisable before the swap.
            Cannon[] cannons = selectedCannon[selectSubNum].GetComponentsInChildren<Cannon>();
            foreach(Cannon c in cannons)
            {
                c.OverFuelDisable();
            }
            
            

            // The old cannon is thrown off only when a next one exists. It is detached with its
            // world position kept, then given a dynamic rigidbody with gravity 0.5. It gets an
            // upward impulse of 3, tilted by a random x in -0.4 to 0.4, plus a spin. It grows to
            // 2.5× and is destroyed 4 s later.
            if(selectedCannon.Count > selectSubNum + 1)
            {
                exploParticleSystem.Play();
                AudioManager.Instance.PlaySFX("plane_change");
                // 터지는거
                GameObject go = selectedCannon[selectSubNum];
                if (go)
                {
                    go.transform.SetParent(null, true);
                    Rigidbody2D goRigid = go.GetComponent<Rigidbody2D>();
                    if(goRigid == null)
                    {
                        goRigid = go.AddComponent<Rigidbody2D>();
                    }
                    go.transform.DOScale(2.5f, 2).SetDelay(0.4f);
                    if(goRigid != null)
                    {
                        goRigid.isKinematic = false;
                        goRigid.gravityScale = 0.5f;
                        goRigid.velocity = Vector3.zero;
                        goRigid.AddForce(new Vector3(UnityEngine.Random.Range(-0.4f, 0.4f), 1, 0).normalized * 3, ForceMode2D.Impulse);
                        goRigid.AddTorque(15f, ForceMode2D.Impulse);
                    }
                }
                DestroyWeapon(go);
            }
        }
        // The index advances even when no cannon is left, and the count check below then leaves
        // result false.
        selectSubNum += 1;
        if (selectedCannon.Count > selectSubNum)
        {
            selectedCannon[selectSubNum].SetActive(true);
            currentSubCannon = selectedCannonType[selectSubNum];
            result = true;
            // The blink restores this colour; a hit sets it again after this call.
            prevColor = UIManager.Instance.fuelParticleSystem.startColor;
            StartCoroutine(BlinkSpriteRenderer());
        }
        myCannons = GetComponentsInChildren<Cannon>();
        SetNewSubCannonFuel();

        return result;

    }
    public void DestroyWeapon(GameObject planeObj)
    {
        reserveDestroyObj = planeObj;
        Invoke("DestroyWeaponObj", 4f);
    }
    void DestroyWeaponObj()
    {
        if (reserveDestroyObj != null)
        {
            Destroy(reserveDestroyObj);

        }
        reserveDestroyObj = null;
    }



    public void RushOn(float duration)
    {
        // isInvincible stays set until the blink after the rush ends, not just for the rush
        // itself.
        isInvincible = true;
        cantControl = true;
        StartCoroutine(RushCoroutine(duration));
    }
    IEnumerator RushCoroutine(float duration)
    {
        float prevMaxSpeed = maxSpeed;
        // Lifts the cap so FixedUpdate does not clamp the rush speed; the old value is restored
        // afterwards.
        maxSpeed = 999999f;
        float totalTime = 0f;
        WaitForFixedUpdate wait = new WaitForFixedUpdate();
        yield return wait;
        while (true)
        {
            // Each physics step holds the speed at 7 in the current direction; a zero velocity
            // stays zero, since its normalized form is zero.
            rigidbody2D.velocity = rigidbody2D.velocity.normalized * 7f;
            totalTime += Time.fixedDeltaTime;
            if (totalTime >= duration)
            {
                break;
            }
            yield return wait;
        }
        cantControl = false;
        maxSpeed = prevMaxSpeed;
        StartCoroutine(BlinkSpriteRenderer());
    }

}
