// The host's part: the prefabs that the game instantiates or loads from Resources, built as assets (they
// never wake; Instantiate clones them). The GameManager prefab carries the managers that live for the
// whole run; a LocalizationBundle prefab is made from each LocalizationBundle-<key>.json of the game's data.
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Selbenix;
using Selbenix.Framework;
using Selbenix.M_Detection;
using Selbenix.M_Localization;
using Selbenix.M_Localization.Core;
using Selbenix.Ralsavio;
using UnityEngine;

namespace Play
{
    public static class Prefabs
    {
        private static GameManager gameManagerPrefab;

        public static void register()
        {
            // Clearing the cache makes the next gameManager() call build a new prefab rather than
            // return one from an earlier registration.
            gameManagerPrefab = null;
            // Each key gets a factory that runs only when the prefab is asked for by name; the
            // foreach variable is fresh on each pass, so each lambda keeps its own key.
            foreach (string key in bundleKeys())
                Resources.prefabs["LocalizationBundle-" + key] = () => bundle(key);
        }

        /// <summary>
        /// Keys come from file names, so LocalizationBundle-fr.json gives "fr"; if two folders hold
        /// the same file, its key comes out twice.
        /// </summary>
        private static IEnumerable<string> bundleKeys() =>
            Resources.folders.SelectMany(f => Directory.GetFiles(f, "LocalizationBundle-*.json"))
                .Select(f => Path.GetFileNameWithoutExtension(f).Substring("LocalizationBundle-".Length));

        public static GameManager gameManager()
        {
            // The prefab is built once and then shared by every scene's context.
            if (gameManagerPrefab != null) return gameManagerPrefab;
            // Objects made inside this scope are built as assets, so their components are set up
            // here without waking.
            using (Engine.asset())
            {
                var go = new GameObject("GameManager");
                gameManagerPrefab = go.AddComponent<GameManager>();
                // Host.set writes the named serialized field, as the editor would on the prefab.
                Host.set(gameManagerPrefab, "_appName", Host.app);
                Host.set(gameManagerPrefab, "_environment", Host.environment);
                Host.set(gameManagerPrefab, "_appVersion", 1.0f);
                var activity = go.AddComponent<ActivityLocalization>();
                var localization = go.AddComponent<LocalizationManager>();
                // The LocalizationManager is given the ActivityLocalization on the same object, so
                // the two work as one pair.
                Host.set(localization, "activityLocalization", activity);
                Host.set(localization, "localFiles", new List<TextAsset>());
                Host.set(localization, "onlineFiles", new List<string> { "texts" });
                Host.set(localization, "customTags", new List<LocalizationTags>());
                // The old localization's languages are the same keys that register() turned into
                // bundle prefabs.
                go.AddComponent<LocalizationManagerOLD>().languages = bundleKeys().ToList();
                go.AddComponent<FontManager>();
                go.AddComponent<StoreManagerUnity>();
                go.AddComponent<SpriteManager>();
                // The detection's device list is the Devices/devices text asset of the game's
                // resources.
                Host.set(go.AddComponent<DetectionManager>(), "devices", Resources.Load<TextAsset>("Devices/devices"));
                // The analytics object is parented under the GameManager, so it is cloned along
                // with the prefab.
                firstPieceDetected(go.transform);
                // The tracker is added to the GameManager object itself and handed to the
                // AccountManager.
                Host.set(go.AddComponent<AccountManager>(), "analyticsEventTracker", accountTracker(go));
            }
            return gameManagerPrefab;
        }

        /// <summary>The detection's first-piece analytics, beside the DetectionManager, sending the app's name once.</summary>
        private static void firstPieceDetected(Transform parent)
        {
            // The tracker is looked up on the made object rather than added, so that object must
            // already carry one.
            var go = Host.make("FirstPieceDetectedAnalytics", typeof(FirstPieceDetectedAnalytics));
            go.transform.SetParent(parent);
            Host.set(go.GetComponent<NorvovelAnalyticsEventTracker>(), "amplitudeAnalytics", new List<NorvovelAnalyticsEvent>
            {
                new NorvovelAnalyticsEvent
                {
                    // The event name is the same constant the game uses as its player-prefs key
                    // for the first detected piece.
                    eventName = RalsavioLibrary.PLAYER_PREFS_HAS_DETECTED_FIRST_PIECE,
                    eventProperties = new List<NorvovelAnalyticsEventProperty> { new NorvovelAnalyticsEventProperty { propertyName = "AppName" } },
                },
            });
        }

        /// <summary>The account's tracker: event 0 when an account is created, event 1 when saving it fails.</summary>
        private static NorvovelAnalyticsEventTracker accountTracker(GameObject go)
        {
            var tracker = go.AddComponent<NorvovelAnalyticsEventTracker>();
            // The order of these names gives the event indexes: 0 is UserCreated and 1 is
            // UserUpdateError.
            string[] names = { "UserCreated", "UserUpdateError" };
            // Google gets one "Account" event for each name, with propertyChoice telling them
            // apart and an empty list of property values.
            Host.set(tracker, "googleAnalytics", names.Select(n => new NorvovelAnalyticsEvent
            {
                eventName = "Account", propertyChoice = n,
                eventProperties = new List<NorvovelAnalyticsEventProperty> { new NorvovelAnalyticsEventProperty { propertyName = n, propertyValues = new List<string>() } },
            }).ToList());
            // Amplitude gets one event named after each entry, with no properties.
            Host.set(tracker, "amplitudeAnalytics", names.Select(n => new NorvovelAnalyticsEvent
            {
                eventName = n, eventProperties = new List<NorvovelAnalyticsEventProperty>(),
            }).ToList());
            return tracker;
        }

        private static GameObject bundle(string key)
        {
            var go = new GameObject("LocalizationBundle-" + key);
            var bundle = go.AddComponent<LocalizationBundle>();
            // FromJsonOverwrite fills the fields of the component that already exists, which is
            // the way JsonUtility fills a MonoBehaviour.
            JsonUtility.FromJsonOverwrite(Resources.Load<TextAsset>("LocalizationBundle-" + key).text, bundle);
            // The bundle's pictures are art: blank placeholders named after their key
            foreach (var entry in bundle.entries.Where(e => e.type == LocalizationBundle.LocalizedEntry.Type.SPRITE))
                entry.sprite = Host.sprite(entry.key);
            // The factory returns the GameObject, not the LocalizationBundle component.
            return go;
        }
    }
}
