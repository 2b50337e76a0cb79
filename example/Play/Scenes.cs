// The host's part: the scenes that the game loads by name, built as Unity would load them from the editor's
// scene files: the GameObjects, the project's components on them, and the serialized fields they need.
using System.Collections.Generic;
using System.Linq;
using Selbenix.M_Detection;
using Selbenix.M_Localization;
using Selbenix.M_Localization.Core;
using Selbenix.Scenes.Splashscreen;
using UnityEngine;

namespace Play
{
    public static class Scenes
    {
        /// <summary>Every scene name the game loads.</summary>
        public static readonly IEnumerable<string> names = System.Enum.GetNames(typeof(NorvovelScenes))
            .Concat(System.Enum.GetNames(typeof(ApplicationScenes)));

        public static bool build(string name)
        {
            if (!names.Contains(name)) return false;
            context();
            if (name != Host.firstScene && Engine.log.Count(l => l.StartsWith("scene ")) == 1) localization();
            switch (name)
            {
                case nameof(NorvovelScenes.Splashscreen): splashscreen(); break;
                case nameof(ApplicationScenes.SplashscreenEnigma): Host.make("SplashscreenEnigma", typeof(SplashscreenEnigma)); break;
                case nameof(NorvovelScenes.SignIn): SignInScene.build(); break;
            }
            return true;
        }

        /// <summary>A scene started on its own (not after the splash screen) loads the texts as the splash screen would.</summary>
        private static void localization()
        {
            Host.set(Host.make("LocalizationInitializer", typeof(LocalizationInitializer)).GetComponent<LocalizationInitializer>(), "listOfLanguageMatch",
                new List<SystemLanguageMatch> { new SystemLanguageMatch { system = SystemLanguage.English, localization = LanguageCode.en_GB } });
        }

        /// <summary>Each scene starts with the context, which creates the persistent GameManager once.</summary>
        private static void context()
        {
            var context = Host.make("ContextManager", typeof(ContextManager));
            Host.set(context.GetComponent<ContextManager>(), "_contextPrefab", Prefabs.gameManager());
        }

        private static void splashscreen()
        {
            var go = Host.make("Splashscreen", typeof(Splashscreen), typeof(LocalizationInitializer), typeof(DetectionInitializer));
            Host.set(go.GetComponent<LocalizationInitializer>(), "listOfLanguageMatch", new List<SystemLanguageMatch>
            {
                new SystemLanguageMatch { system = SystemLanguage.English, localization = LanguageCode.en_GB },
            });
        }
    }
}
