// The host's part: the scenes that the game loads by name, built as Unity would load them from the editor's
// scene files: the GameObjects, the project's components on them, and the serialized fields they need.
// The screens around the game (PreMenu, Menu, Settings, Help with its contact lock) hold the UI pieces.
using System.Collections.Generic;
using System.Linq;
using Selbenix.Enigma;
using Selbenix.JalbeVel.Menu;
using Selbenix.Framework;
using Selbenix.M_Detection;
using Selbenix.M_Localization;
using Selbenix.M_Localization.LanguageChanger;
using Selbenix.Scenes.Splashscreen;
using Selbenix.UI;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

namespace Play
{
    public static partial class Scenes
    {
        /// <summary>Every scene name the game loads.</summary>
        public static readonly IEnumerable<string> names = System.Enum.GetNames(typeof(NorvovelScenes))
            .Concat(System.Enum.GetNames(typeof(ApplicationScenes))).Concat(new[] { "DetectionTest", "AreaReading" }).Concat(LiteracyScenes.names);

        /// <summary>
        /// Returns false only for names outside the list; any listed name returns true, even one
        /// with no case below, which then gets only the context.
        /// </summary>
        public static bool build(string name)
        {
            if (!names.Contains(name)) return false;
            // The context comes before the scene's own objects, so every built scene has its
            // ContextManager.
            context();
            switch (name)
            {
                // The splash screen is also where the debug panel is added.
                case nameof(NorvovelScenes.Splashscreen): splashscreen(); godMode(); break;
                case nameof(NorvovelScenes.PreMenu): preMenu(); break;
                // The menu is put together from four parts: its UI, the detection status, the
                // lesson menu and the Enigma menu.
                case nameof(NorvovelScenes.Menu): menu(); menuDetection(); LiteracyScenes.lessonMenu(); EnigmaScenes.menu(); break;
                case nameof(NorvovelScenes.Settings): settings(); break;
                case nameof(NorvovelScenes.Help): help(); break;
                case nameof(NorvovelScenes.Unlock): unlock(); break;
                case nameof(NorvovelScenes.UnlockSamsung): unlockSamsung(); break;
                // One object carries the splash, detection and localization initializers, and
                // Host.languages sets up the languages on the localization one.
                case nameof(ApplicationScenes.SplashscreenEnigma): Host.languages(Host.make("SplashscreenEnigma", typeof(SplashscreenEnigma), typeof(DetectionInitializer), typeof(LocalizationInitializer)).GetComponent<LocalizationInitializer>()); break;
                case nameof(ApplicationScenes.FunnyFaces): EnigmaScenes.funnyFaces(); break;
                case nameof(ApplicationScenes.HungryForShapes): EnigmaScenes.hungryForShapes(); break;
                case nameof(ApplicationScenes.TrainOfShapes): EnigmaScenes.trainOfShapes(); break;
                case nameof(ApplicationScenes.RememberTheSequence): EnigmaScenes.rememberTheSequence(); break;
                case nameof(ApplicationScenes.FourPlayersGame): EnigmaScenes.fourPlayersGame(); break;
                // These two names come from the literal array in names, not from an enum.
                case "DetectionTest": detectionTest(); break;
                case "AreaReading": areaReading(); break;
                case nameof(NorvovelScenes.SignIn): SignInScene.build(); break;
                // These literal names pass the check above only if LiteracyScenes.names holds
                // them.
                case "Sequencer": LiteracyScenes.sequencer(); break;
                case "WriteWordFree": LiteracyScenes.writeWordFree(); break;
                case "Stamping": LiteracyScenes.stamping(); break;
                case "WhatDoYouSeeFree": LiteracyScenes.whatDoYouSeeFree(); break;
            }
            return true;
        }

        /// <summary>A scene started by its name, not the first one, finds the game as the splash screen leaves it: the context,
        /// the texts in their language (the old localization's too) and the detection, each done.</summary>
        public static void boot()
        {
            // The object stays inactive while its components are added and their fields set, so
            // they wake only once it is switched on below.
            var boot = new GameObject("Boot");
            boot.SetActive(false);
            Host.set(boot.AddComponent<ContextManager>(), "_contextPrefab", Prefabs.gameManager());
            Host.languages(boot.AddComponent<LocalizationInitializer>());
            boot.AddComponent<DetectionInitializer>();
            // The two flags are captured by the lambdas and flip when each initializer reports
            // that it is done.
            bool texts = false, detection = false;
            System.Action textsDone = () => texts = true, detectionDone = () => detection = true;
            // Subscribing before SetActive(true) means an onInit raised while the object wakes is
            // still caught.
            LocalizationInitializer.onInit += textsDone;
            DetectionInitializer.onInit += detectionDone;
            boot.SetActive(true);
            while (!texts || !detection) Engine.Frame();
            // The events are static, so the handlers are taken off again, or they would pile up
            // with every boot.
            LocalizationInitializer.onInit -= textsDone;
            DetectionInitializer.onInit -= detectionDone;
        }

        /// <summary>Each scene starts with the context, which creates the persistent GameManager once.</summary>
        private static void context()
        {
            // A fresh ContextManager is made for each scene and always gets the one cached
            // GameManager prefab.
            var context = Host.make("ContextManager", typeof(ContextManager));
            Host.set(context.GetComponent<ContextManager>(), "_contextPrefab", Prefabs.gameManager());
        }

        private static void splashscreen()
        {
            var go = Host.make("Splashscreen", typeof(Splashscreen), typeof(LocalizationInitializer), typeof(DetectionInitializer));
            // tracks looks up the tracker on the splash object, so that object must already carry
            // one.
            tracks(go.transform, "AppLaunch");
            Host.languages(go.GetComponent<LocalizationInitializer>());
        }

        /// <summary>The debug panel: it keeps itself across scenes outside Production.</summary>
        private static void godMode()
        {
            // A null parent puts the GodMode object at the scene's root.
            var god = Host.add<GodMode>(null, "GodMode");
            // The keychain panel gets its component before it is hidden, and the analytics object
            // gets a CanvasGroup before it is hidden too.
            Host.fill(god.panelKeychain.AddComponent<GodModeKeychain>());
            god.panelKeychain.SetActive(false);
            god.godModeAnalytics.gameObject.AddComponent<CanvasGroup>();
            god.godModeAnalytics.gameObject.SetActive(false);
            // Each debug button is wired straight to a GodMode handler.
            Host.add<Button>(god.panelMain, "BtnDeletePrefs").onClick.AddListener(god.onDeleteAllPlayerPrefs);
            Host.add<Button>(god.panelMain, "BtnDeleteKeychain").onClick.AddListener(god.onDeleteKeyChain);
            Host.add<Button>(god.panelMain, "BtnSeeKeychain").onClick.AddListener(god.onSeeKeyChain);
            Host.add<Button>(god.panelMain, "BtnAnalytics").onClick.AddListener(god.onAnalyticsStateClick);
        }

        private static void preMenu()
        {
            GameObject root = Host.canvas("PreMenu");
            Host.text(root, "TxtTitle", "txt-premenu-title");
            // The locked notice carries a DisableIfAppUnlocked component.
            Host.text(root, "TxtLocked", "txt-premenu-locked").gameObject.AddComponent<DisableIfAppUnlocked>();
            helpButton(root);
            // opens returns the button, so isURLLocalized can be set on it; the url it holds is a
            // localization key.
            Host.set(opens(root, "BtnWebsite", NorvovelButtonOpenEvent.URL, "url", "link-multi-website"), "isURLLocalized", true);
            opens(root, "BtnFacebook", NorvovelButtonOpenEvent.SimpleApplication, "simpleApplication", NorvovelButtonSimpleApplication.Facebook);
            opens(root, "BtnOtherApp", NorvovelButtonOpenEvent.SelbenixApplication, "selbenixApplication", NorvovelAppString.DIXD);
            unlockButtons(root);
        }

        private static void menu()
        {
            GameObject root = Host.canvas("Menu");
            // For the LORRENIX app the title's key is swapped for the phonics one; every other app
            // keeps txt-menu-title.
            var title = Host.text(root, "TxtTitle", "txt-menu-title").gameObject.AddComponent<OverrideNorvovelText>();
            Host.set(title, "txtComponent", title.GetComponent<NorvovelText>());
            Host.set(title, "valuesToOverride", new List<OverrideNorvovelTextValue>
            {
                new OverrideNorvovelTextValue { app = NorvovelAppString.LORRENIX, key = "txt-menu-title-phonics" },
            });
            Host.text(root, "TxtNews", "txt-menu-news");
            opens(root, "BtnSettings", NorvovelButtonOpenEvent.Scene, "scene", nameof(NorvovelScenes.Settings));
            NorvovelButton help = helpButton(root);
            // Google gets the "Help" event with the ContactUs choice, and Amplitude gets
            // "HelpOpened" with no choice, both built from the game's analytics data.
            Host.set(help, "triggerAnalytics", true);
            var tracker = help.gameObject.AddComponent<NorvovelAnalyticsEventTracker>();
            Host.set(tracker, "googleAnalytics", analyticsEvent("Help", NorvovelAnalytics.getGooglePropertiesFromEventName("Help"), "ContactUs"));
            Host.set(tracker, "amplitudeAnalytics", analyticsEvent("HelpOpened", NorvovelAnalytics.getAmplitudePropertiesFromEventName("HelpOpened"), ""));
            // Letter case, after the toy's case (display_letter_uppercase)
            label(root, "TxtLetters", "Aa Bb").gameObject.AddComponent<SetUpperOrLower>();
            label(root, "TxtLettersInverted", "Aa Bb").gameObject.AddComponent<InvertUpperOrLower>();
            // The piece text switches between the upper and the lower key.
            var piece = Host.text(root, "TxtPiece", "txt-menu-piece-upper").gameObject.AddComponent<SwitchTextUpperLower>();
            Host.set(piece, "keyUpperPrefs", "txt-menu-piece-upper");
            Host.set(piece, "keyLowerPrefs", "txt-menu-piece-lower");
            Host.fill(Host.add<NorvovelImage>(root, "ImgPiece").gameObject.AddComponent<SwitchImageUpperLower>());
            // Gates
            label(root, "TxtFullVersion", "Full version").gameObject.AddComponent<DisableIfAppLocked>();
            label(root, "TxtNotOnAndroid", "Not on Android").gameObject.AddComponent<DisableIfAndroid>();
            label(root, "TxtTestBuild", "Test build").gameObject.AddComponent<DisableIfProduction>();
        }

        private static void settings()
        {
            GameObject root = Host.canvas("Settings");
            Host.text(root, "TxtTitle", "txt-settings-title");
            // Text language: one toggle a language, in one group
            var manager = Host.add<LanguageSettingsManager>(root, "LanguageSettings");
            // All the language toggles share one ToggleGroup, so at most one of them is on.
            var toggleGroup = manager.gameObject.AddComponent<ToggleGroup>();
            var languages = new List<LanguageSettingsComponent>();
            foreach (var (code, name) in new[] { (LanguageCode.en_GB, "ToggleEnglish"), (LanguageCode.fr_FR, "ToggleFrench") })
            {
                GameObject go = Host.child(manager.gameObject, name);
                var language = go.AddComponent<LanguageSettingsComponent>();
                Host.set(language, "languageCode", code);
                // Host.set returns the component, so the toggle's group can be set in the same
                // statement.
                Host.set(language, "toggle", go.AddComponent<Toggle>()).Toggle.group = toggleGroup;
                // Only a toggle turning on sets the language, so the other toggle switching off
                // does not set it again; language is declared inside the loop, so each listener
                // keeps its own component.
                language.Toggle.onValueChanged.AddListener(on => { if (on) manager.SetCurrentLanguage(language); });
                languages.Add(language);
            }
            // The manager gets the list only after every toggle in it has been built.
            Host.set(manager, "languageSettings", languages);
            // Activity (audio) language: radio buttons named after their language
            GameObject activity = Host.child(root, "ActivityLanguage");
            var group = activity.AddComponent<NorvovelButtonGroup>();
            activity.AddComponent<ActivityLanguageChangerConfiguration>();
            var changer = activity.AddComponent<LanguageChanger>();
            Host.set(changer, "_norvovelButtonGroup", group);
            // A click on any radio button of the group calls the changer's setLanguage.
            Host.get<NorvovelButtonGroupEvent>(group, "onRadioButtonClick").AddListener(changer.setLanguage);
            // The radios are named after their codes, with en_GB at index 0 and fr_FR at index 1.
            foreach (var (code, index) in new[] { (LanguageCode.en_GB, 0), (LanguageCode.fr_FR, 1) })
            {
                NorvovelButton radio = imageButton(activity, code.ToString(), NorvovelButtonType.Radio);
                Host.set(radio, "group", group);
                Host.set(radio, "uniqueIndex", index);
            }
            // A toggle, a mail button and the way back
            imageButton(root, "BtnSound", NorvovelButtonType.Toggle).gameObject.AddComponent<LocalizedText>().key = "txt-settings-sound";
            opens(root, "BtnMail", NorvovelButtonOpenEvent.SimpleApplication, "simpleApplication", NorvovelButtonSimpleApplication.Email);
            var back = Host.add<NorvovelChangeScene>(root, "Back");
            // The back button changes scene to the Menu.
            back.sceneChoose = nameof(NorvovelScenes.Menu);
            Host.button(back.gameObject, "BtnBack", back.changeScene);
        }

        private static void help()
        {
            GameObject root = Host.canvas("Help");
            Host.text(root, "TxtTitle", "txt-help-title");
            // Leaving Help goes through BtnHelpManager, which pairs with the onBtnClickHelp wired
            // on the help buttons.
            Host.button(root, "BtnBack", root.AddComponent<BtnHelpManager>().onLeaveSceneHelp);
            // Tutorial slideshow
            var slideshow = Host.add<NorvovelSlideshow>(root, "Slideshow");
            // The slides are added under the slideshow's own content object, read from its field.
            GameObject content = Host.get<GameObject>(slideshow, "content");
            // This makes Slide1 to Slide3, each with the key txt-help-slide plus its number and
            // its own Animator.
            for (int i = 1; i <= 3; i++) Host.text(content, "Slide" + i, "txt-help-slide" + i).gameObject.AddComponent<Animator>();
            // The left button calls goNext(true) and the right one goNext(false).
            Host.get<NorvovelButton>(slideshow, "btnGoLeft").changeCustomEvent(call(() => slideshow.goNext(true)));
            Host.get<NorvovelButton>(slideshow, "btnGoRight").changeCustomEvent(call(() => slideshow.goNext(false)));
            // The dot image stays inactive.
            Host.get<NorvovelImage>(slideshow, "imgDot").gameObject.SetActive(false);
            var picture = Host.add<Image>(root, "ImgTablet").gameObject.AddComponent<StreamingSprite>();
            picture.sprite = "help-tablet";
            // The streaming sprite loads help-tablet by name and also looks for an @2x version of
            // it.
            picture.m_lookForAt2x = true;
            // A piece to drag onto the tablet
            Host.add<Image>(root, "Piece", 300, 300).gameObject.AddComponent<Draggable>();
            var tablet = Host.add<Image>(root, "Tablet", 1400, 600);
            ((RectTransform)tablet.transform).sizeDelta = new Vector2(400, 400);
            NorvovelText dropped = Host.text(root, "TxtDropped", "txt-help-dropped");
            dropped.gameObject.SetActive(false);
            // Dropping anything on the tablet shows the "dropped" text, which starts hidden.
            tablet.gameObject.AddComponent<DropArea>().OnDrop.AddListener(d => dropped.gameObject.SetActive(true));
            // Contact, behind the lock panel for grown-ups
            GameObject contact = Host.child(root, "Contact");
            // The contact part starts hidden, and BtnContact shows it.
            contact.SetActive(false);
            Host.button(root, "BtnContact", () => contact.SetActive(true));
            Host.text(contact, "TxtContact", "txt-contact-title");
            var panel = Host.add<NorvovelLockPanel>(contact, "LockPanel");
            // Ten sprites, digit-0 to digit-9, so the sprite for a digit sits at that digit's
            // index.
            Host.set(panel, "digitSprites", Enumerable.Range(0, 10).Select(i => Host.sprite("digit-" + i)).ToArray());
            // The wrong-answer clip calls endWrongAnswerAnim one second in.
            var wrong = new AnimationClip { name = "wrong-answer", events = new[] { new AnimationEvent { functionName = "endWrongAnswerAnim", time = 1f } } };
            panel.gameObject.AddComponent<Animation>().clip = wrong;
            for (int i = 0; i < 10; i++)
            {
                // Each key needs its own copy of i; if the lambdas captured the loop variable,
                // every key would add 10, its value when the loop ends.
                int digit = i;
                Host.button(contact, "Key" + i, () => panel.addValueToResult(digit));
            }
            Host.button(contact, "KeyDelete", panel.deleteLastValue);
            var link = Host.add<NorvovelLink>(contact, "LinkContact");
            Host.set(link, "isLocalized", true);
            Host.set(link, "link", "link-multi-contact");
            // Entering the right code opens the localized contact link.
            panel.onSuccess.AddListener(link.triggerLink);
        }

        #region Pieces

        private static Text label(GameObject parent, string name, string value)
        {
            // Unlike Host.text, which takes a localization key, label sets fixed text on a plain
            // Text.
            var text = Host.add<Text>(parent, name);
            text.text = value;
            return text;
        }

        /// <summary>
        /// This wraps a single action in a UnityEvent, which is what changeCustomEvent takes.
        /// </summary>
        private static UnityEvent call(UnityAction action)
        {
            var e = new UnityEvent();
            e.AddListener(action);
            return e;
        }

        /// <summary>A button that opens something: a URL, a scene, an app.</summary>
        private static NorvovelButton opens(GameObject parent, string name, NorvovelButtonOpenEvent thing, string field, object value)
        {
            var button = Host.add<NorvovelButton>(parent, name);
            Host.set(button, "shouldOpenSomething", true);
            Host.set(button, "thingToOpen", thing);
            // Host.set returns the button, so the last field set is also this method's result.
            return Host.set(button, field, value);
        }

        /// <summary>A toggle or radio button that shows its state by its sprite (spriteIdle off, spriteAnimated on).</summary>
        private static NorvovelButton imageButton(GameObject parent, string name, NorvovelButtonType type)
        {
            var button = Host.add<NorvovelButton>(parent, name);
            var image = button.gameObject.AddComponent<NorvovelImage>();
            // The image starts on the button's spriteIdle sprite, which is its "off" look.
            image.sprite = Host.get<Sprite>(button, "spriteIdle");
            button.targetGraphic = image;
            Host.set(button, "type", type);
            return Host.set(button, "typeOfTransition", NorvovelButtonTransition.NorvovelSpriteSwap);
        }

        /// <summary>Help remembers the scene it was opened from.</summary>
        private static NorvovelButton helpButton(GameObject root)
        {
            NorvovelButton help = opens(root, "BtnHelp", NorvovelButtonOpenEvent.Scene, "scene", nameof(NorvovelScenes.Help));
            // Each call adds a BtnHelpManager to the root, and the help click goes through its
            // onBtnClickHelp.
            help.changeCustomEvent(call(root.AddComponent<BtnHelpManager>().onBtnClickHelp));
            return help;
        }

        /// <summary>Gives the tracker on that component's object the Amplitude event of that name of the game's analytics data.</summary>
        public static NorvovelAnalyticsEventTracker tracks(Component on, string name) =>
            Host.set(on.GetComponent<NorvovelAnalyticsEventTracker>(), "amplitudeAnalytics", analyticsEvent(name, NorvovelAnalytics.getAmplitudePropertiesFromEventName(name), ""));

        /// <summary>The tracker's copy of an event of the game's analytics data, as the editor sets it.</summary>
        private static List<NorvovelAnalyticsEvent> analyticsEvent(string name, List<NorvovelAnalyticsEventProperty> properties, string choice) =>
            new List<NorvovelAnalyticsEvent>
            {
                new NorvovelAnalyticsEvent
                {
                    // Each property is copied by a JSON round trip, which relies on the property's
                    // ToString() giving its JSON; the tracker gets new objects rather than the
                    // shared ones.
                    eventName = name, propertyChoice = choice,
                    eventProperties = properties.Select(p => JsonUtility.FromJson<NorvovelAnalyticsEventProperty>(p.ToString())).ToList(),
                },
            };

        #endregion

        #region Detection

        /// <summary>The debug read-out: the left half reads pieces as they come, the right half turns b/d/p/q or 6/9 over.</summary>
        private static void detectionTest()
        {
            Transform canvas = Host.screen();
            // The read-out is a text strip 1920 wide and 100 high, centred at (960, 1150), above
            // the two readers.
            var read = Host.place(Host.make("Read", typeof(Text)), canvas, 960, 1150, 1920, 100);
            var test = read.AddComponent<DetectionTest>();
            Host.set(test, "text", read.GetComponent<Text>());
            // This relies on enum order: every app up to POM reads numbers, and so does POMDEMO;
            // any other app reads letters.
            bool numbers = Host.app <= NorvovelAppString.POM || Host.app == NorvovelAppString.POMDEMO; // the number apps
            // The two readers are each 960 wide, centred at x 480 and x 1440, so they cover the
            // left and the right half.
            wire(Host.place(Host.make("Reader", typeof(Image), typeof(UnityDetectionHandler)), canvas, 480, 600, 960, 1200).GetComponent<UnityDetectionHandler>(), test);
            // Both upside-down handlers are fetched through IDetectionHandler and cast to
            // MonoBehaviour for wire.
            wire(Host.place(Host.make("UpsideDownReader", typeof(Image), numbers ? typeof(NumberUpsideDownHandler) : typeof(LetterUpsideDownHandler)), canvas, 1440, 600, 960, 1200)
                .GetComponent<IDetectionHandler>() as MonoBehaviour, test);
        }

        private static void wire(MonoBehaviour handler, DetectionTest test)
        {
            // Both kinds of handler must have these two named event fields, which wire reads by
            // name.
            Host.get<UnityDetectionHandlerEvent>(handler, "onPieceReadEvent").AddListener(test.onPieceRead);
            Host.get<UnityDetectionHandlerEvent>(handler, "onPieceLeaveEvent").AddListener(test.onPieceLeave);
        }

        /// <summary>Two areas of the legacy reading, the left and the right half; what they read is logged as a card would take it.</summary>
        private static void areaReading()
        {
            Transform canvas = Host.screen();
            foreach (var (name, x) in new[] { ("LeftArea", 480f), ("RightArea", 1440f) })
            {
                var area = Host.place(Host.make(name, typeof(AreaReadingPieces)), canvas, x, 600, 960, 1200).GetComponent<AreaReadingPieces>();
                // The area's PieceDetector is given an empty TextAsset as its config file.
                Host.set(area.GetComponent<PieceDetector>(), "configFile", new TextAsset());
                // Each area logs under its own name, for example "read LeftArea", followed by the
                // piece's id and name.
                area.OnPieceRead.AddListener(piece => Engine.log.Add("read " + name + " " + piece.id + " " + piece.name));
                area.OnPieceLeave.AddListener(piece => Engine.log.Add("leave " + name));
            }
        }

        /// <summary>The menu's detection status: a panel for a device that is not compatible (with its model), not set, or offline.</summary>
        private static void menuDetection()
        {
            var menu = Host.make("MenuDetection", typeof(MenuDetection));
            foreach (string panel in new[] { "_panelCloudNotCompatible", "_panelCloudNotSet", "_panelCloudNoInternet" })
            {
                // Panel names drop the _panelCloud prefix, so _panelCloudNotCompatible becomes
                // PanelNotCompatible.
                var go = new GameObject("Panel" + panel.Substring("_panelCloud".Length));
                go.transform.SetParent(menu.transform);
                Host.set(menu.GetComponent<MenuDetection>(), panel, go);
            }
            var info = Host.make("DeviceInfo", typeof(Text), typeof(DisplayDeviceNotCompatibleInfo));
            // The info text goes under the object's first child; if the made object had no
            // children before, that is the not-compatible panel, the first one the loop added.
            info.transform.SetParent(menu.transform.GetChild(0));
            Host.set(info.GetComponent<DisplayDeviceNotCompatibleInfo>(), "text", info.GetComponent<Text>());
        }

        #endregion
    }
}
