using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Purchasing;

// Deriving the Purchaser class from IStoreListener enables it to receive messages from Unity Purchasing.
public partial class IapManager : MonoBehaviour, IStoreListener
{
    #region #1. Instance                                                            
    /// <summary>
    /// Returns only the instance set in Awake, so it is null until a scene object carrying this
    /// component has woken; callers that run earlier must check for null.
    /// </summary>
    public static IapManager Instance
    {
        get
        {
            return sInstance;
        }

        private set
        {
        }
    }
    #endregion

    #region #2. 인앱 상품 아이디                                               
    [Header("etc")]
    public string inapp_coinx2;
    public string inapp_no_ads;
    public string inapp_slot_unlock;

    [Header("get Plane")]
    public string inapp_get_splash;
    public string inapp_get_shield;
    public string inapp_get_guide;
    public string inapp_get_dash;
    public string inapp_get_barrier;
    public string inapp_get_satellite;
    public string inapp_get_straight;
    public string inapp_get_lightning;

    [Header("package")]
    public string inapp_package_01;
    public string inapp_package_02;
    #endregion

    #region #Purchase                                                              

    /// <summary>
    /// Static so a purchase controller obtained once survives scene loads and is shared by every
    /// copy; OnApplicationQuit clears it.
    /// </summary>
    private static IStoreController m_StoreController;          // The Unity Purchasing system.
    private static IExtensionProvider m_StoreExtensionProvider; // The store-specific Purchasing subsystems.

    /// <summary>
    /// The first IapManager to wake claims this and survives scene changes; later duplicates
    /// destroy themselves in Awake.
    /// </summary>
    private static IapManager sInstance;
    public Action loadingBlockOn;
    public Action loadingBlockOff;
    #endregion

    #region #3. Manager Start Update Destroy 함수들                                               
    void Awake()
    {
        if (sInstance == null)
        {
            sInstance = this;
            DontDestroyOnLoad(this.gameObject);
        }
        else
        {
            Destroy(this.gameObject);
        }
    }
    // Use this for initialization
    void Start()
    {
        // Skips a second initialization when a previous instance already connected to the store,
        // since the controller is static.
        if (m_StoreController == null)
        {
            InitializePurchasing();
        }
    }
    #endregion

    #region #1. 구매 버튼/ 초기화/ 결과확인 (사용자)
    /// <summary>
    /// Test For Multi Product Purchase!
    /// </summary>
    public void InitializePurchasing()
    {
        // Unity IAP must be initialized once; a repeat call returns before building a second
        // configuration.
        if (IsInitialized())
        {
            Debug.Log("init return");
            return;
        }
        //#0 Create a builder, first passing in a suite of Unity provided stores.
        var tempBuilder = ConfigurationBuilder.Instance(StandardPurchasingModule.Instance());

        //#1 coinx2
        tempBuilder.AddProduct(inapp_coinx2, ProductType.NonConsumable, new IDs()
        {
            {inapp_coinx2, GooglePlay.Name},
        });
        //#2. no ADs
        tempBuilder.AddProduct(inapp_no_ads, ProductType.NonConsumable, new IDs()
        {
            {inapp_no_ads, GooglePlay.Name},
        });
        //#3. Rastic care (slot unlock)
        tempBuilder.AddProduct(inapp_slot_unlock, ProductType.NonConsumable, new IDs()
        {
            {inapp_slot_unlock, GooglePlay.Name},
        });

        //#4. get uaf
        tempBuilder.AddProduct(inapp_get_splash, ProductType.NonConsumable, new IDs()
        {
            {inapp_get_splash, GooglePlay.Name},
        });
        // Every product is registered as NonConsumable, so the store keeps ownership and it can be
        // restored instead of bought again.
        tempBuilder.AddProduct(inapp_get_shield, ProductType.NonConsumable, new IDs()
        {
            {inapp_get_shield, GooglePlay.Name},
        });
        tempBuilder.AddProduct(inapp_get_guide, ProductType.NonConsumable, new IDs()
        {
            {inapp_get_guide, GooglePlay.Name},
        });

        tempBuilder.AddProduct(inapp_get_dash, ProductType.NonConsumable, new IDs()
        {
            {inapp_get_dash, GooglePlay.Name},
        });
        tempBuilder.AddProduct(inapp_get_barrier, ProductType.NonConsumable, new IDs()
        {
            {inapp_get_barrier, GooglePlay.Name},
        });
        tempBuilder.AddProduct(inapp_get_satellite, ProductType.NonConsumable, new IDs()
        {
            {inapp_get_satellite, GooglePlay.Name},
        });

        tempBuilder.AddProduct(inapp_get_straight, ProductType.NonConsumable, new IDs()
        {
            {inapp_get_straight, GooglePlay.Name},
        });
        tempBuilder.AddProduct(inapp_get_lightning, ProductType.NonConsumable, new IDs()
        {
            {inapp_get_lightning, GooglePlay.Name},
        });

        //#5. inapp pakcage
        tempBuilder.AddProduct(inapp_package_01, ProductType.NonConsumable, new IDs()
        {
            {inapp_package_01, GooglePlay.Name},
        });

        tempBuilder.AddProduct(inapp_package_02, ProductType.NonConsumable, new IDs()
        {
            {inapp_package_02, GooglePlay.Name},
        });

        // public key 받아서 
        // google에 매핑해주기. Google Vertify key!!!
        tempBuilder.Configure<IGooglePlayConfiguration>().SetPublicKey("YOUR_GOOGLE_PLAY_PUBLIC_KEY");     // Android Public Key

        // Asynchronous; the store answers through OnInitialized or OnInitializeFailed, and until
        // then IsInitialized stays false and purchases fail.
        UnityPurchasing.Initialize(this, tempBuilder);
    }

    /// <summary>
    /// Both references are set together in OnInitialized, so either being null means initialization
    /// has not finished or has failed.
    /// </summary>
    bool IsInitialized()
    {
        Debug.Log("m_StoreExtensionProvider : " + (m_StoreController != null));
        Debug.Log("m_StoreExtensionProvider : " + (m_StoreExtensionProvider != null));

        // ## Only say we are initialized if both the Purchasing references are set.
        return m_StoreController != null && m_StoreExtensionProvider != null;
    }

    //1.#코인 배율업 ( Product ID : 1 )
    public void BuyCoinx2()
    {
        BuyProductID(inapp_coinx2);
    }
    //2. #광고 끄기 ( Product ID : 2 )
    public void BuyNoADS()
    {
        BuyProductID(inapp_no_ads);
    }
    //3. #슬롯에 함재기 넣기 ( Product ID : 3 )
    public void BuySlotUnLock()
    {
        BuyProductID(inapp_slot_unlock);
    }
    //4. #패키지 A Product ID : 4 )
    public void BuyPackage01()
    {
        BuyProductID(inapp_package_01);
    }
    //5. #패키지 B Product ID : 5 )
    public void BuyPackage02()
    {
        BuyProductID(inapp_package_02);
    }

    /// <summary>
    /// A turret type with no case is silently ignored and no loading block is raised.
    /// </summary>
    public void BuyPlane(ESUBCANNON turretType)
    {
        switch (turretType)
        {
            case ESUBCANNON.SPLASH:
                BuyProductID(inapp_get_splash);
                break;
            case ESUBCANNON.SHIELD:
                BuyProductID(inapp_get_shield);
                break;
            case ESUBCANNON.GUIDE:
                BuyProductID(inapp_get_guide);
                break;
            case ESUBCANNON.RUSH:
                BuyProductID(inapp_get_dash);
                break;
            case ESUBCANNON.BARRIER:
                BuyProductID(inapp_get_barrier);
                break;
            case ESUBCANNON.SATELLITE:
                BuyProductID(inapp_get_satellite);
                break;
            case ESUBCANNON.STRAIGHT:
                BuyProductID(inapp_get_straight);
                break;
            case ESUBCANNON.THUNDER:
                BuyProductID(inapp_get_lightning);
                break;
        }
    }

    /// <summary>
    /// Turns the loading block on first; every path that does not start a purchase must turn it off
    /// again, otherwise the UI stays blocked.
    /// </summary>
    void BuyProductID(string productId)
    {
        if(loadingBlockOn != null)          // 로딩 블락이 ON 될떄
        {
            loadingBlockOn.Invoke();
        }
        if (IsInitialized())
        {
            Product product = m_StoreController.products.WithID(productId);

            // WithID returns null for an ID not added in InitializePurchasing, and
            // availableToPurchase is false when the store did not confirm the product.
            if (product != null && product.availableToPurchase)
            {
                Debug.Log(string.Format("Purchasing product asychronously: '{0}'", product.definition.id));
                // On success the block stays on; it is expected to be released by the purchase
                // result callbacks such as OnPurchaseFailed.
                m_StoreController.InitiatePurchase(product);
            }
            else
            {
                if (loadingBlockOff != null)          // 로딩 블락이 OFF 될떄
                {
                    loadingBlockOff.Invoke();
                }
                Debug.Log("BuyProductID: FAIL. Not purchasing product, either is not found or is not available for purchase");
            }
        }
        else
        {
            Debug.Log("BuyProductID FAIL. Not initialized.");
            if (loadingBlockOff != null)          // 로딩 블락이 OFF 될떄
            {
                loadingBlockOff.Invoke();
            }
        }
    }

    /// <summary>
    /// Restore runs only on Apple platforms; elsewhere it only releases the loading block and logs.
    /// </summary>
    public void RestorePurchases()
    {
        if (loadingBlockOn != null)
            loadingBlockOn.Invoke();

        //#1 If we havent initialized the unity puchasing system with 
        //the products in this app, then return
        if (!IsInitialized())
        {
            Debug.Log("RestorePurchases FAIL. Not initialized.");
            if (loadingBlockOff != null)          // 로딩 블락이 OFF 될떄
            {
                loadingBlockOff.Invoke();
            }
            return;
        }
        //#2 Apple App Store-specific Methods
        if (Application.platform == RuntimePlatform.IPhonePlayer ||
            Application.platform == RuntimePlatform.OSXPlayer)
        {
            Debug.Log("RestorePurchases started ...");
            //#3 Begin the process of restoring purchase which will connect
            //)to the Apple App Store will restore products
            var appleExtensions = m_StoreExtensionProvider.GetExtension<IAppleExtensions>();

            //#4 Calls back in this function when the process is completed with a boolean signifying whether or not restoring was successful
            appleExtensions.RestoreTransactions((result) => 
            {
                // The callback reports whether the restore request itself succeeded; true does not
                // mean any product was owned.
                Debug.Log("RestorePurchases continuing: " + result + ". If no further messages, no purchases available to restore.");
                if (result)
                {
                    AudioManager.Instance.PlaySFX("ui_inapp_buy");
                    Debug.Log("****************\t\t\tRestore Successsss\t\t\t****************");
                    // Refreshes the UI's ownership state after restored products have been
                    // delivered.
                    UIManager.Instance.CheckInapp();
                    if (loadingBlockOff != null)          // 로딩 블락이 OFF 될떄
                    {
                        loadingBlockOff.Invoke();
                    }
                }
                else
                {
                    Debug.Log("****************\t\t\tRestore Failedddddd\t\t\t****************");
                    // 구매 정보 없슴~
                    if (loadingBlockOff != null)          // 로딩 블락이 OFF 될떄
                    {
                        loadingBlockOff.Invoke();
                    }
                }
            });
        }
        else
        {
            if (loadingBlockOff != null)          // 로딩 블락이 OFF 될떄
            {
                loadingBlockOff.Invoke();
            }
            //we are not runnig on an ios or mac osx platform so not supported and do nothisng. 
            //restore purchases is currently only supported on the apple app stores.
            Debug.Log("RestorePurchases FAIL. Not supported on this platform. Current = " + Application.platform);
        }
    }

    /// <summary>
    /// Returns at once whether the store is initialized; the loading block is released separately
    /// one second later by the coroutine, whatever the result.
    /// </summary>
    public bool RestoreCheck()
    {
        if (loadingBlockOn != null)
            loadingBlockOn.Invoke();

        StartCoroutine(RestoreCheckDirection());

        bool result = false;
        if (IsInitialized())
        {
            result = true;
        }

        return result;
    }

    /// <summary>
    /// Holds the loading block for one scaled-time second so the check is visible; a time scale of
    /// zero would keep it on.
    /// </summary>
    IEnumerator RestoreCheckDirection()
    {
        yield return new WaitForSeconds(1f);
        if (loadingBlockOff != null)
            loadingBlockOff.Invoke();
    }

    #endregion

    #region #2. 인앱 프로세싱 인터페이스 상속 - 함수를 알아도 사용할 필요는 없음. (개발자)
    // ** Derived from IStoreListener **

    // Unity IAP의 초기화가 완료되면 호출.
    // 모든 제품을 사용할 수 있다고 생각하면 구매에 모두 활성화 할 수 있음.
    public void OnInitialized(IStoreController controller, IExtensionProvider extensions)
    {
        //Purchasing has been initialized successfully
        m_StoreController = controller;
        // Both references must be set for IsInitialized to report true.
        m_StoreExtensionProvider = extensions;
    }

    // 초기화에 실패시 로그 확인
    public void OnInitializeFailed(InitializationFailureReason error)
    {
        // Releases the block in case a purchase or restore was waiting on initialization.
        if (loadingBlockOff!= null)
            loadingBlockOff.Invoke();

        Debug.Log("OnInitializeFailed InitializationFailureReason:" + error);
    }

    #endregion

    /// <summary>
    /// Every failed purchase ends here, so this is where a block raised in BuyProductID is
    /// released.
    /// </summary>
    public void OnPurchaseFailed(Product product, PurchaseFailureReason failureReason)
    {
        Debug.Log("OnPurchaseFailed");
        if (loadingBlockOff!= null)
            loadingBlockOff.Invoke();
    }

    void OnApplicationQuit()
    {
        #region Unity In-App Purchase
        // Clears the static references so a later start initializes the store again.
        m_StoreController = null;
        m_StoreExtensionProvider = null;
        #endregion
    }
}
