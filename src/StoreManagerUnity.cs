using UnityEngine;
using System.Collections;

public class StoreManagerUnity : MonoBehaviour
{
    #region Singleton
    public static StoreManagerUnity instance;
    #endregion Singleton

    #region Fields

    private const string SKU_UNLOCK = "com.selbenix.unlock10doigts";

    public static System.Action m_newPurchaseUnlockSucceed;
    public static System.Action<string> m_newPurchaseUnlockFailed;
    public static System.Action m_newRestoreUnlockSucceed;
    public static System.Action<string> m_newRestoreUnlockFailed;

    private static bool skuUnlockOwned = false;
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
        }
        else
        {
            Destroy(gameObject);//Destroy additional copies of StoreManagerUnity
            return;
        }
    }

    #endregion Unity

    #region Class Methods

    public void InitStoreManager() {}

    private static bool IsInitialized()
    {
        return false;
    }

    #region CallBack From UnityStoreController

	public void OnInitialized()
	{}

    public void OnInitializeFailed()
    {}

    #endregion CallBack From UnityStoreController

    #region Buy/Restore process

    public void StartTestConnection() {}

    IEnumerator CheckInternetConnectionCorout()
    {
        yield return new WaitForEndOfFrame();
    }

    void ErrorNoConnectionOrNoInitialize()
    {}

    #endregion Buy/Restore process

    public static void BuyUnlock()
    {}

    void RestoreAndroidAlreadyBuy()
    {}

    void BuyUnlockPurchaseAfterCheckConnection()
    {}

    public void OnPurchaseFailed()
    {}

    public void ProcessPurchase()
    {}

    public static void RestoreUnlockPurchase()
    {}

    void RestoreUnlockPurchaseAfterCheckConnection()
    {}

    static void OnTransactionUnlockRestored(bool success)
    {}

    static void OnDeferred()
    {}

    public string GetUnlockPrice()
    {
        return string.Empty;
    }

    #endregion Class Methods
}
