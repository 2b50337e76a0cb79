/*
 * Unity component that, in Awake, picks the Google Analytics tracking ID and the Amplitude key
 * from the build environment and app name, then writes app name and version onto the analytics
 * component. In production each app gets its own Google ID and one of two Amplitude keys; any
 * other environment uses the Framework Google ID and the test Amplitude key, with Amplitude
 * logging on.
 */
using UnityEngine;

namespace Selbenix.M_Analytics
{
    public class AnalyticsManager : MonoBehaviour
    {
        #region Const
        /// <summary>
        /// Google tracking IDs, one per app; the first switch in Awake chooses among them by
        /// GameManager.appName.
        /// </summary>
        private const string googleAnalyticsDIXD = "YOUR_GA_TRACKING_ID_DIXD";
        private const string googleAnalyticsJ100 = "YOUR_GA_TRACKING_ID_J100";
        private const string googleAnalyticsPOM = "YOUR_GA_TRACKING_ID_POM";
        private const string googleAnalyticsALPHA = "YOUR_GA_TRACKING_ID_ALPHA";
        private const string googleAnalyticsVOCA = "YOUR_GA_TRACKING_ID_VOCA";
        private const string googleAnalyticsBBBOX = "YOUR_GA_TRACKING_ID_BBBOX";
        private const string googleAnalyticsLalaEN = "YOUR_GA_TRACKING_ID_FRAMEWORK";
        private const string googleAnalyticsFramework = "YOUR_GA_TRACKING_ID_FRAMEWORK";
        /// <summary>
        /// Amplitude keys: production apps use one of the first two, every non-production
        /// environment uses the test key.
        /// </summary>
        private const string amplitudeRalsavio = "YOUR_AMPLITUDE_API_KEY_PARTNER";
        private const string amplitudeSelbenix = "YOUR_AMPLITUDE_API_KEY_MAIN";
        private const string amplitudeFake = "YOUR_AMPLITUDE_API_KEY_TEST";
        #endregion

        #region Variables
        [SerializeField]
        private Strobotnik.GUA.Analytics analytics;
        #endregion

        #region MonoBehaviour

        /// <summary>
        /// Awake runs before the Start of objects loaded with this one, so IDs and keys are set
        /// before their Start code reports anything.
        /// </summary>
        private void Awake()
        {
            if (GameManager.environment == EnvironmentType.Production)
            {
                switch (GameManager.appName)
                {
                    case NorvovelAppString.DIXD:
                        analytics.trackingID = googleAnalyticsDIXD;
                        break;
                    case NorvovelAppString.J100:
                        analytics.trackingID = googleAnalyticsJ100;
                        break;
                    case NorvovelAppString.POM:
                        analytics.trackingID = googleAnalyticsPOM;
                        break;
                    case NorvovelAppString.ALPHA:
                        analytics.trackingID = googleAnalyticsALPHA;
                        break;
                    case NorvovelAppString.VOCA:
                        analytics.trackingID = googleAnalyticsVOCA;
                        break;
                    case NorvovelAppString.BBBOX:
                        analytics.trackingID = googleAnalyticsBBBOX;
                        break;
                    case NorvovelAppString.LALAEN:
                        analytics.trackingID = googleAnalyticsLalaEN;
                        break;
                    case NorvovelAppString.Framework:
                        analytics.trackingID = googleAnalyticsFramework;
                        break;
                    // Apps without their own ID fall back to the Framework tracking ID, as
                    // Framework itself does.
                    default:
                        analytics.trackingID = googleAnalyticsFramework;
                        break;
                }

                // Second switch on the same app name: KK, LORRENIX and SHAPETOGETHER use the
                // Ralsavio key, every other app the Selbenix key.
                switch (GameManager.appName)
                {
                    case NorvovelAppString.KK:
                    case NorvovelAppString.LORRENIX:
                    case NorvovelAppString.SHAPETOGETHER:
                        Amplitude.Instance.init(amplitudeRalsavio);
                        break;
                    default:
                        Amplitude.Instance.init(amplitudeSelbenix);
                        break;
                }
            }
            else
            {
                analytics.trackingID = googleAnalyticsFramework;
                // Logging is switched on only outside production, and before init.
                Amplitude.Instance.logging = true;
                Amplitude.Instance.init(amplitudeFake);
            }

            // Set in both environments, after the tracking ID has been chosen.
            analytics.appName = GameManager.appName.ToString();
            analytics.appVersion = GameManager.appVersion.ToString();
        }
        #endregion
    }
}
