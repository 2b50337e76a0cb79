/*
 * Restores a previously bought unlock through StoreManagerUnity, with the same flow as the
 * purchase button: a spinner, a 7-second timeout checked each frame, and a success or error popup.
 * DoRestorePurchase subscribes to the restore result events. ReleaseEvent is reached from either
 * result or from the timeout; it stops the timer, hides the spinner and unsubscribes, so a late
 * store callback after a timeout shows nothing more.
 */
using UnityEngine;

namespace Selbenix.Framework
{
    public class RestoreUnlockPurchase : MonoBehaviour
    {
        //------------//
        // Variables //
        //----------//
        public GameObject restoreErrorPopup;
        public GameObject restoreSuccessPopup;
        public GameObject spinner;
        public LocalizedText restoreErrorText;

        bool m_restoreInProgress = false;
        float m_startedInApp = 0;
        bool m_hasFocusBeenLost = false;

        void Update()
        {
            if(m_restoreInProgress == true)
            {
                if(Time.time - m_startedInApp >= 7) // Si le purchase prend plus de 7s
                {
                    Debug.Log("Time Out");
                    // ReleaseEvent inside ShowRestoreError clears the flag, so this branch runs at
                    // most once per restore.
                    ShowRestoreError("multi-inapp-timing-error");
                }
            }
        }

        public void DoRestorePurchase()
        {
            // A second press drops the first press's handlers. Subscribing before
            // RestoreUnlockPurchase is called ensures that a result raised during the call is
            // still handled.
            ReleaseEvent();
            StoreManagerUnity.m_newRestoreUnlockFailed += ShowRestoreError;
            StoreManagerUnity.m_newRestoreUnlockSucceed += ShowRestoreSucceed;

            m_startedInApp = Time.time;
            m_restoreInProgress = true;
            spinner.SetActive(true);

            StoreManagerUnity.RestoreUnlockPurchase();
        }

        void ShowRestoreError(string key)
        {
            Debug.Log("ShowRestoreError Enter");
            ReleaseEvent();
            restoreErrorPopup.SetActive(true);
            restoreErrorText.ChangeText(key);
        }

        void ShowRestoreSucceed()
        {
            Debug.Log("ShowRestoreSucceed Enter");
            ReleaseEvent();
            restoreSuccessPopup.SetActive(true);
        }

        void ReleaseEvent()
        {
            m_restoreInProgress = false;
            spinner.SetActive(false);

            StoreManagerUnity.m_newRestoreUnlockFailed -= ShowRestoreError;
            StoreManagerUnity.m_newRestoreUnlockSucceed -= ShowRestoreSucceed;
        }

        private void OnApplicationPause(bool state)
        {
            // Only a pause during a restore is recorded; pauses at other times leave the flag
            // untouched.
            if(state == true)
            {
                if(m_restoreInProgress == true)
                {
                    m_hasFocusBeenLost = true;
                }
            }
            else
            {
                if(m_restoreInProgress == true && m_hasFocusBeenLost == true)
                {
                    m_startedInApp = Time.time;
                }
            }
        }

        private void OnDestroy()
        {
            // A restore still running when the screen goes leaves no handler on the store's events
            StoreManagerUnity.m_newRestoreUnlockFailed -= ShowRestoreError;
            StoreManagerUnity.m_newRestoreUnlockSucceed -= ShowRestoreSucceed;
        }
    }
}
