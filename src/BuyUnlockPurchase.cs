/*
 * Buys the unlock through StoreManagerUnity, showing a spinner meanwhile and then a success or
 * error popup. DoBuyPurchase subscribes to the store's result events and starts a 7-second timer.
 * Whichever comes first, a store callback or the timeout in Update, goes through ReleaseEvent,
 * which clears the in-progress flag and unsubscribes, so only one popup appears.
 */
using UnityEngine;


public class BuyUnlockPurchase : MonoBehaviour
{
    //------------//
    // Variables //
    //----------//
    public GameObject purchaseErrorPopup;
    public GameObject purchaseSuccessPopup;
    public GameObject m_spinner;
    public Selbenix.Framework.LocalizedText purchaseErrorText;

    bool m_purchaseInProgress = false;
    float m_startedInApp = 0;
    bool m_hasFocusBeenLost = false;

    void Update()
    {
        if(m_purchaseInProgress == true)
        {
            if(Time.time - m_startedInApp >= 7) // Si le purchase prend plus de 7s
            {
                Debug.Log("Time Out");
                // ShowPurchaseError clears m_purchaseInProgress, so the timeout fires only once
                // per purchase.
                ShowPurchaseError("multi-inapp-timing-error");
            }
        }
    }

    public void DoBuyPurchase()
    {
        // Handlers are added before BuyUnlock is called, so a result raised during that call still
        // reaches them.
        StoreManagerUnity.m_newPurchaseUnlockFailed += ShowPurchaseError;
        StoreManagerUnity.m_newPurchaseUnlockSucceed += ShowPurchaseSucceed;

        m_startedInApp = Time.time;
        m_purchaseInProgress = true;
        m_spinner.SetActive(true);

        StoreManagerUnity.BuyUnlock();
    }

    void ShowPurchaseError(string key)
    {
        ReleaseEvent();
        purchaseErrorPopup.SetActive(true);
        purchaseErrorText.ChangeText(key);
    }

    void ShowPurchaseSucceed()
    {
        ReleaseEvent();
        purchaseSuccessPopup.SetActive(true);
    }

    void ReleaseEvent()
    {
        m_purchaseInProgress = false;
        m_spinner.SetActive(false);

        StoreManagerUnity.m_newPurchaseUnlockFailed -= ShowPurchaseError;
        StoreManagerUnity.m_newPurchaseUnlockSucceed -= ShowPurchaseSucceed;
    }

    private void OnApplicationPause(bool state)
    {
        if(state == true)
        {
            if(m_purchaseInProgress == true)
            {
                m_hasFocusBeenLost = true;
            }
        }
        else
        {
            // Restarts the window on resume: paused at t=3 and resumed at t=40, the timeout now
            // falls at t=47 instead of t=7 after the start.
            if(m_purchaseInProgress == true && m_hasFocusBeenLost == true)
            {
                m_startedInApp = Time.time;
            }
        }
    }

    private void OnDestroy()
    {
        // A purchase still running when the screen goes leaves no handler on the store's events
        StoreManagerUnity.m_newPurchaseUnlockFailed -= ShowPurchaseError;
        StoreManagerUnity.m_newPurchaseUnlockSucceed -= ShowPurchaseSucceed;
    }
}
