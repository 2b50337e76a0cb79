/*
 * Sells and restores a single unlock SKU through Store.current. BuyUnlock and
 * RestoreUnlockPurchase set an in-progress flag, and a coroutine then checks reachability and
 * store setup before it branches to purchase or restore. Results reach listeners through four
 * static Action events, and failures carry one of the localization key constants. On Android,
 * restore relies on ownership read when the store starts instead of asking the store again. A
 * successful unlock sets GameManager.isUnlocked and adds the app to the account.
 */
using UnityEngine;
using System.Collections;
using Billing;

public class StoreManagerUnity : MonoBehaviour
{
    #region Singleton
    public static StoreManagerUnity instance;
    #endregion Singleton

    #region Fields

    private const string SKU_UNLOCK = "com.selbenix.unlock10doigts";
    // Keys of the OLD localization bundle shown by the purchase and restore popups
    private const string KEY_ERROR_CONNECTION = "multi-inapp-connection-error";
    private const string KEY_ERROR_PURCHASE = "multi-inapp-purchase-error";
    private const string KEY_ERROR_RESTORE = "multi-inapp-restore-error";

    /// <summary>
    /// Listeners of the failed events receive one of the KEY_ constants as their argument.
    /// </summary>
    public static System.Action m_newPurchaseUnlockSucceed;
    public static System.Action<string> m_newPurchaseUnlockFailed;
    public static System.Action m_newRestoreUnlockSucceed;
    public static System.Action<string> m_newRestoreUnlockFailed;

    /// <summary>
    /// Read when the store starts and set by unlock(); the Android restore path depends on it.
    /// </summary>
    private static bool skuUnlockOwned = false;
    /// <summary>
    /// When both flags are set, the connection check runs only the purchase, while a connection
    /// error clears both flags.
    /// </summary>
    private static bool m_purchaseUnlockInProgress;
    private static bool m_restoreUnlockInProgress;
    private static bool androidStartPurchaseUnlock = false;
    private static string s_unlockPrice = string.Empty;

    #endregion Fields

    #region Unity

    private void Awake()
    {
        if (instance == null)
        {
            instance = this;
            InitStoreManager();
        }
        else
        {
            Destroy(gameObject);//Destroy additional copies of StoreManagerUnity
            return;
        }
    }

    #endregion Unity

    #region Class Methods

    /// <summary>
    /// Decides once, at Awake, from whether Store.current exists; nothing retries this later.
    /// </summary>
    public void InitStoreManager()
    {
        if (Store.current != null)
        {
            OnInitialized();
        }
        else
        {
            OnInitializeFailed();
        }
    }

    private static bool IsInitialized()
    {
        return Store.current != null;
    }

    #region CallBack From UnityStoreController

	public void OnInitialized()
	{
        // On Android the store knows at once what the player owns
        skuUnlockOwned = Store.current.owns(SKU_UNLOCK);
    }

    public void OnInitializeFailed()
    {
        Debug.Log("Store not initialized");
    }

    #endregion CallBack From UnityStoreController

    #region Buy/Restore process

    public void StartTestConnection()
    {
        StartCoroutine(CheckInternetConnectionCorout());
    }

    IEnumerator CheckInternetConnectionCorout()
    {
        // Waits for the end of the frame before checking reachability.
        yield return new WaitForEndOfFrame();

        if (Application.internetReachability == NetworkReachability.NotReachable || !IsInitialized())
        {
            ErrorNoConnectionOrNoInitialize();
        }
        else if (m_purchaseUnlockInProgress)
        {
            BuyUnlockPurchaseAfterCheckConnection();
        }
        else if (m_restoreUnlockInProgress)
        {
            RestoreUnlockPurchaseAfterCheckConnection();
        }
    }

    /// <summary>
    /// Fails each pending flow with the connection key and clears its flag, so another attempt can
    /// start.
    /// </summary>
    void ErrorNoConnectionOrNoInitialize()
    {
        if (m_purchaseUnlockInProgress)
        {
            m_purchaseUnlockInProgress = false;
            m_newPurchaseUnlockFailed?.Invoke(KEY_ERROR_CONNECTION);
        }
        if (m_restoreUnlockInProgress)
        {
            m_restoreUnlockInProgress = false;
            m_newRestoreUnlockFailed?.Invoke(KEY_ERROR_CONNECTION);
        }
    }

    #endregion Buy/Restore process

    /// <summary>
    /// Static, but it needs the instance created in Awake in order to start the coroutine.
    /// </summary>
    public static void BuyUnlock()
    {
        m_purchaseUnlockInProgress = true;
        instance.StartTestConnection();
    }

    void RestoreAndroidAlreadyBuy()
    {
        m_restoreUnlockInProgress = false;
        unlock();
        m_newRestoreUnlockSucceed?.Invoke();
    }

    /// <summary>
    /// The store reports the result as a single bool; any false counts as a failed purchase.
    /// </summary>
    void BuyUnlockPurchaseAfterCheckConnection()
    {
        Store.current.purchase(SKU_UNLOCK, paid =>
        {
            if (paid)
            {
                ProcessPurchase();
            }
            else
            {
                OnPurchaseFailed();
            }
        });
    }

    public void OnPurchaseFailed()
    {
        m_purchaseUnlockInProgress = false;
        m_newPurchaseUnlockFailed?.Invoke(KEY_ERROR_PURCHASE);
    }

    public void ProcessPurchase()
    {
        m_purchaseUnlockInProgress = false;
        unlock();
        m_newPurchaseUnlockSucceed?.Invoke();
    }

    public static void RestoreUnlockPurchase()
    {
        m_restoreUnlockInProgress = true;
        instance.StartTestConnection();
    }

    /// <summary>
    /// Non-Android platforms ask the store to restore, while Android answers from the ownership
    /// cached at startup.
    /// </summary>
    void RestoreUnlockPurchaseAfterCheckConnection()
    {
        if (Application.platform != RuntimePlatform.Android)
        {
            Store.current.restore(OnTransactionUnlockRestored);
        }
        else if (skuUnlockOwned)
        {
            RestoreAndroidAlreadyBuy();
        }
        else
        {
            OnTransactionUnlockRestored(false);
        }
    }

    /// <summary>
    /// Succeeds only when the store reports success and also owns the SKU.
    /// </summary>
    static void OnTransactionUnlockRestored(bool success)
    {
        m_restoreUnlockInProgress = false;
        if (success && Store.current.owns(SKU_UNLOCK))
        {
            unlock();
            m_newRestoreUnlockSucceed?.Invoke();
        }
        else
        {
            m_newRestoreUnlockFailed?.Invoke(KEY_ERROR_RESTORE);
        }
    }

    static void OnDeferred()
    {
        // Waiting for a parent's approval: nothing is paid yet
        m_purchaseUnlockInProgress = false;
        m_newPurchaseUnlockFailed?.Invoke(KEY_ERROR_PURCHASE);
    }

    /// <summary>
    /// The unlock bought: the app opens as after the pieces, and the account gets the app.
    /// </summary>
    static void unlock()
    {
        skuUnlockOwned = true;
        GameManager.isUnlocked = true;
        AccountManager.unlockNewApp();
    }

    public string GetUnlockPrice()
    {
        return s_unlockPrice;
    }

    #endregion Class Methods
}
