// Records the first piece ever detected on this device: the first read saves the FirstPieceDetected
// setting and sends the analytics events of the tracker beside it; later reads do nothing.
using Selbenix.M_Detection;
using Selbenix.Utils;
using UnityEngine;

namespace Selbenix.Ralsavio
{
    [RequireComponent(typeof(NorvovelAnalyticsEventTracker))]
    public class FirstPieceDetectedAnalytics : MonoBehaviour
    {
        public void readPiece(AbstractPiece _piece)
        {
            if (PlayerPrefsUtility.get(RalsavioLibrary.PLAYER_PREFS_HAS_DETECTED_FIRST_PIECE, false))
            {
                return;
            }
            PlayerPrefsUtility.set(RalsavioLibrary.PLAYER_PREFS_HAS_DETECTED_FIRST_PIECE, true);
            GetComponent<NorvovelAnalyticsEventTracker>().sendAllEventsTriggered();
        }
    }
}
