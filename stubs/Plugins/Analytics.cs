// Stand-ins of the analytics plug-ins the game calls: Strobotnik.GUA (Google Universal Analytics for Unity)
// and Amplitude. Nothing is sent anywhere: each hit and event, with its properties, goes to the engine's
// log ("analytics ..."), which Play prints and the tests read.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Strobotnik.GUA
{
    public class Analytics : MonoBehaviour
    {
        public string trackingID;
        public string appName;
        public string appVersion;

        public static GoogleUniversalAnalytics gua { get; } = new GoogleUniversalAnalytics();

        public static void changeScreen(string newScreenName) => GoogleUniversalAnalytics.record("GUA screen " + newScreenName);
    }

    public class GoogleUniversalAnalytics
    {
        public enum HitType { Event }

        private HitType hitType;
        private readonly SortedDictionary<int, string> dimensions = new SortedDictionary<int, string>();

        public void beginHit(HitType hitType)
        {
            this.hitType = hitType;
            dimensions.Clear();
        }

        public void addCustomDimension(int index, string value) => dimensions[index] = value;

        public void sendEventHit(string eventCategory, string eventAction, string eventLabel = null, int eventValue = -1)
        {
            string dims = string.Concat(dimensions.Select(d => " cd" + d.Key + "=" + d.Value));
            record("GUA " + hitType + " " + eventCategory + "/" + eventAction + (eventLabel != null ? "/" + eventLabel : "")
                + (eventValue >= 0 ? " value=" + eventValue : "") + dims);
        }

        internal static void record(string line) => Engine.log.Add("analytics " + line);
    }
}

public class Amplitude
{
    public static Amplitude Instance { get; } = new Amplitude();

    /// <summary>
    /// Ignored in this stub; in the Amplitude SDK it turns on the SDK's own debug logging.
    /// </summary>
    public bool logging;
    private readonly SortedDictionary<string, string> userProperties = new SortedDictionary<string, string>();

    /// <summary>
    /// The API key is ignored here; in the Amplitude SDK, init is the call that sets up the client
    /// with this key.
    /// </summary>
    public void init(string apiKey) { }

    public void clearUserProperties() => userProperties.Clear();

    public void setUserProperty(string property, string value) => userProperties[property] = value;

    public void logEvent(string evt, IDictionary<string, object> properties)
    {
        string props = string.Join(", ", (properties ?? new Dictionary<string, object>()).Select(p => p.Key + "=" + p.Value));
        string user = string.Join(", ", userProperties.Select(p => p.Key + "=" + p.Value));
        Strobotnik.GUA.GoogleUniversalAnalytics.record("Amplitude " + evt + " {" + props + "} user {" + user + "}");
    }
}
