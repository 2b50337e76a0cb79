// The host's part: the scenes that the game loads by name, built as Unity would load them from the editor's
// scene files: the GameObjects, the project's components on them, and the serialized fields they need.
using System.Collections.Generic;
using System.Linq;
using Selbenix.Enigma;
using Selbenix.JalbeVel.Menu;
using Selbenix.M_Detection;
using Selbenix.M_Localization;
using Selbenix.M_Localization.Core;
using Selbenix.Scenes.Splashscreen;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace Play
{
    public static class Scenes
    {
        /// <summary>Every scene name the game loads.</summary>
        public static readonly IEnumerable<string> names = System.Enum.GetNames(typeof(NorvovelScenes))
            .Concat(System.Enum.GetNames(typeof(ApplicationScenes))).Concat(new[] { "DetectionTest", "AreaReading" });

        public static bool build(string name)
        {
            if (!names.Contains(name)) return false;
            context();
            switch (name)
            {
                case nameof(NorvovelScenes.Splashscreen): splashscreen(); break;
                case nameof(ApplicationScenes.SplashscreenEnigma): Host.make("SplashscreenEnigma", typeof(SplashscreenEnigma), typeof(DetectionInitializer)); break;
                case nameof(NorvovelScenes.Menu): menuDetection(); EnigmaScenes.menu(); break;
                case nameof(ApplicationScenes.FunnyFaces): EnigmaScenes.funnyFaces(); break;
                case nameof(ApplicationScenes.HungryForShapes): EnigmaScenes.hungryForShapes(); break;
                case nameof(ApplicationScenes.TrainOfShapes): EnigmaScenes.trainOfShapes(); break;
                case nameof(ApplicationScenes.RememberTheSequence): EnigmaScenes.rememberTheSequence(); break;
                case nameof(ApplicationScenes.FourPlayersGame): EnigmaScenes.fourPlayersGame(); break;
                case "DetectionTest": detectionTest(); break;
                case "AreaReading": areaReading(); break;
            }
            return true;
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

        #region Detection

        /// <summary>The debug read-out: the left half reads pieces as they come, the right half turns b/d/p/q or 6/9 over.</summary>
        private static void detectionTest()
        {
            Transform canvas = canvasWithDetection();
            var read = Host.place(Host.make("Read", typeof(Text)), canvas, 960, 1150, 1920, 100);
            var test = read.AddComponent<DetectionTest>();
            Host.set(test, "text", read.GetComponent<Text>());
            bool numbers = Host.app <= NorvovelAppString.POM || Host.app == NorvovelAppString.POMDEMO; // the number apps
            wire(Host.place(Host.make("Reader", typeof(Image), typeof(UnityDetectionHandler)), canvas, 480, 600, 960, 1200).GetComponent<UnityDetectionHandler>(), test);
            wire(Host.place(Host.make("UpsideDownReader", typeof(Image), numbers ? typeof(NumberUpsideDownHandler) : typeof(LetterUpsideDownHandler)), canvas, 1440, 600, 960, 1200)
                .GetComponent<IDetectionHandler>() as MonoBehaviour, test);
        }

        private static void wire(MonoBehaviour handler, DetectionTest test)
        {
            Host.get<UnityDetectionHandlerEvent>(handler, "onPieceReadEvent").AddListener(test.onPieceRead);
            Host.get<UnityDetectionHandlerEvent>(handler, "onPieceLeaveEvent").AddListener(test.onPieceLeave);
        }

        /// <summary>Two areas of the legacy reading, the left and the right half; what they read is logged as a card would take it.</summary>
        private static void areaReading()
        {
            Transform canvas = canvasWithDetection();
            foreach (var (name, x) in new[] { ("LeftArea", 480f), ("RightArea", 1440f) })
            {
                var area = Host.place(Host.make(name, typeof(AreaReadingPieces)), canvas, x, 600, 960, 1200).GetComponent<AreaReadingPieces>();
                Host.set(area.GetComponent<PieceDetector>(), "configFile", new TextAsset());
                area.OnPieceRead.AddListener(piece => Engine.log.Add("read " + name + " " + piece.id + " " + piece.name));
                area.OnPieceLeave.AddListener(piece => Engine.log.Add("leave " + name));
            }
        }

        /// <summary>The event system, the detection's start (as the splash screen has it) and a full-screen canvas.</summary>
        private static Transform canvasWithDetection()
        {
            Host.make("EventSystem", typeof(EventSystem));
            Host.make("DetectionInitializer", typeof(DetectionInitializer));
            return Host.place(Host.make("Canvas", typeof(Canvas), typeof(GraphicRaycaster)), null, 960, 600, 1920, 1200).transform;
        }

        /// <summary>The menu's detection status: a panel for a device that is not compatible (with its model), not set, or offline.</summary>
        private static void menuDetection()
        {
            var menu = Host.make("MenuDetection", typeof(MenuDetection));
            foreach (string panel in new[] { "_panelCloudNotCompatible", "_panelCloudNotSet", "_panelCloudNoInternet" })
            {
                var go = new GameObject("Panel" + panel.Substring("_panelCloud".Length));
                go.transform.SetParent(menu.transform);
                Host.set(menu.GetComponent<MenuDetection>(), panel, go);
            }
            var info = Host.make("DeviceInfo", typeof(Text), typeof(DisplayDeviceNotCompatibleInfo));
            info.transform.SetParent(menu.transform.GetChild(0));
            Host.set(info.GetComponent<DisplayDeviceNotCompatibleInfo>(), "text", info.GetComponent<Text>());
        }

        #endregion
    }
}
