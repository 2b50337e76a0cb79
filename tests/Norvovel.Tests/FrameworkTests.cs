// Localized texts and language change, the parental gate, buttons and scene changes, letter
// case, the small UI pieces, analytics and the debug panel, on the screens that Play builds around the game.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using Play;
using Selbenix.Framework;
using Selbenix.M_Localization;
using Selbenix.Tools.Timers;
using UnityEngine;
using Xunit;

namespace Norvovel.Tests
{
    /// <summary>
    /// Each test starts the game through Game or Host, acts by taps, drags or state changes, and
    /// checks texts, sprites, scene names or log lines such as "url …", "clip …" and "analytics …".
    /// </summary>
    public class FrameworkTests
    {
        #region Localization

        [Fact]
        public void PickingALanguageChangesTheTextsAndTheActivityLanguageSeparately()
        {
            Game.startAtMenu();
            Game.click("BtnSettings");
            Assert.Equal("Settings", Game.text("TxtTitle"));
            // The French toggle changes only the text language. It is stored under the
            // current_language pref while the activity language stays en_GB.
            Game.click("ToggleFrench");
            Assert.Equal("Réglages", Game.text("TxtTitle"));
            Assert.Equal("Son", Game.text("BtnSound"));
            Assert.Equal("fr_FR", PlayerPrefs.GetString("current_language"));
            Assert.Equal(LanguageCode.en_GB, LocalizationManager.activityLanguage);
            Assert.Equal("spriteAnimated", Game.sprite("en_GB"));

            // The counters show which static language events fire. Clicking the fr_FR button must
            // raise only the activity one, (0, 1).
            int main = 0, activity = 0;
            Action onMain = () => main++, onActivity = () => activity++;
            LocalizationManager.onMainLanguageChanged += onMain;
            LocalizationManager.onActivityLanguageChanged += onActivity;
            try
            {
                Game.click("fr_FR");
                Assert.Equal((0, 1), (main, activity));
            }
            finally
            {
                // The handlers are removed in finally, since the events are static and would
                // otherwise keep counting in later tests.
                LocalizationManager.onMainLanguageChanged -= onMain;
                LocalizationManager.onActivityLanguageChanged -= onActivity;
            }
            Assert.Equal(LanguageCode.fr_FR, LocalizationManager.activityLanguage);
            Assert.Equal("Réglages", Game.text("TxtTitle"));
            Assert.Equal("spriteAnimated", Game.sprite("fr_FR"));
            // Only the selected activity language is animated; en_GB goes back to idle.
            Assert.Equal("spriteIdle", Game.sprite("en_GB"));
            // The text languages' toggles are one group: one tap picks English again
            Game.click("ToggleEnglish");
            Assert.Equal("Settings", Game.text("TxtTitle"));
            Assert.False(Host.find("ToggleFrench").GetComponent<UnityEngine.UI.Toggle>().isOn);
        }

        [Fact]
        public void AKeyWithoutTextInTheLanguageShowsTextNotFoundAndAnUnknownKeyNothing()
        {
            // The setup callback sets the pref before the menu starts, so the first texts are in
            // French.
            Game.startAtMenu(setup: () => PlayerPrefs.SetString("current_language", "fr_FR"));
            Assert.Equal("Choisis un jeu", Game.text("TxtTitle"));
            // A known key with no text in French shows "TEXT NOT FOUND", while a key that does not
            // exist gives an empty string.
            Assert.Equal("TEXT NOT FOUND", Game.text("TxtNews"));
            Assert.Equal("", LocalizationManager.getLocalizedText("txt-no-such-key"));
        }

        [Fact]
        public void ATurkishTabletPicksTheTurkishBundle()
        {
            Game.start();
            var manager = UnityEngine.Object.FindObjectOfType<LocalizationManagerOLD>();
            // "tu" is added to the languages, and a prefab factory builds an empty bundle for it,
            // so that the tablet language can resolve to it.
            manager.languages.Add("tu");
            Resources.prefabs["LocalizationBundle-tu"] = () =>
            {
                var bundle = new GameObject("LocalizationBundle-tu").AddComponent<LocalizationBundle>();
                bundle.entries = new List<LocalizationBundle.LocalizedEntry>();
                return bundle.gameObject;
            };
            SystemLanguage was = Application.systemLanguage;
            Application.systemLanguage = SystemLanguage.Turkish;
            try
            {
                manager.SetLanguageByTabletDefined();
                Assert.Equal("tu", manager.currentLanguageKey);
            }
            finally
            {
                // The system language and the extra prefab are restored in finally so that later
                // tests see the normal set.
                Application.systemLanguage = was;
                Resources.prefabs.Remove("LocalizationBundle-tu");
            }
        }

        [Theory]
        [InlineData(NorvovelAppString.VOCA, "Century Gothic")]
        [InlineData(NorvovelAppString.LORRENIX, null)]
        public void TextsShowInAppsWithoutAFontForTheLanguage(NorvovelAppString app, string font)
        {
            Game.start(app);
            // The run of 2.1 seconds lets the title text appear before it is read.
            Engine.Run(2.1f);
            var title = Host.find("TxtTitle").GetComponent<NorvovelText>();
            Assert.Equal("Place a piece to play!", title.text);
            // VOCA gives the title Century Gothic; LORRENIX has no font for the language, so the
            // font is null and the text must still show.
            Assert.Equal(font, title.font?.name);
        }

        #endregion

        #region Parental gate

        private static int lockSum()
        {
            // Sprite names take the form "digit-N", and the number after the prefix is parsed.
            int digit(string name) => int.Parse(Game.sprite(name).Substring("digit-".Length));
            // The panel's "Unit" image shows the tens and its "Decade" image the units.
            return digit("imgOperande1Unit") * 10 + digit("imgOperande1Decade") + digit("imgOperande2");
        }

        private static void openContact()
        {
            Game.startAtMenu(false);
            Game.click("BtnHelp");
            Game.click("BtnContact");
        }

        [Fact]
        public void RightSumOpensTheContactLink()
        {
            openContact();
            int sum = lockSum();
            // The tens key is pressed first, then the units key, e.g. 32 gives Key3 then Key2. The
            // second click waits 1.1 seconds so that the link can open.
            Game.click("Key" + sum / 10);
            Game.click("Key" + sum % 10, 1.1f);
            Assert.Equal(new[] { "clip soundToPlay" }, Game.logged("clip "));
            // The contact link carries the app and language as query values.
            Assert.Equal(new[] { "url https://www.example.com/contact?from=app&app=voca&language=en" }, Game.logged("url "));
        }

        [Fact]
        public void WrongSumPlaysTheErrorThenClearsTheAnswer()
        {
            openContact();
            // The answer typed is "1" followed by wrong % 10, i.e. 13 or 14, and 14 is used only
            // when the sum is 13, so it never matches.
            int wrong = lockSum() == 13 ? 14 : 13;
            Game.click("Key1");
            Game.click("Key" + wrong % 10);
            Assert.Equal(new[] { "animation LockPanel" }, Game.logged("animation "));
            // The wrong answer shows at first, with digit-1 in the result's unit image.
            Assert.Equal("digit-1", Game.sprite("imgResultUnit"));
            Engine.Run(1f);
            // After one second the answer is cleared and the question mark is back, with no link
            // opened.
            Assert.Null(Host.find("imgResultUnit"));
            Assert.NotNull(Host.find("imgInterro"));
            Assert.Empty(Game.logged("url "));
        }

        [Fact]
        public void DeleteTakesBackTheLastDigitAndAnEmptyAnswerShowsTheQuestionMark()
        {
            openContact();
            // Delete on an empty answer keeps the question mark.
            Game.click("KeyDelete");
            Assert.NotNull(Host.find("imgInterro"));
            Game.click("Key1");
            Assert.Null(Host.find("imgInterro"));
            Game.click("KeyDelete");
            Assert.NotNull(Host.find("imgInterro"));
            Assert.Null(Host.find("imgResultUnit"));
            // Deleting digits neither opens a link nor plays the lock animation.
            Assert.Empty(Game.logged("url ").Concat(Game.logged("animation ")));
        }

        #endregion

        #region Buttons, links and scene changes

        [Fact]
        public void ButtonsOpenTheirLinkAppOrScene()
        {
            Game.startAtMenu(false);
            Game.click("BtnWebsite");
            // The clicks after the first wait 1.1 seconds. Facebook and the other app each log the
            // app's own scheme first and then the web or store address.
            Game.click("BtnFacebook", 1.1f);
            Game.click("BtnOtherApp", 1.1f);
            Assert.Equal(new[]
            {
                "url https://www.example.com/?from=app&app=voca&language=en",
                "url fb://page?id=100000000000001", "url https://www.facebook.com/exampleapps",
                "url com.selbenix.ipad.dixdoigtslite://", "url https://play.google.com/store/apps/details?id=com.selbenix.ipad.dixdoigtslite&hl=en",
            }, Game.logged("url "));
            Game.click("BtnHelp");
            Game.click("BtnBack");
            // Back from Help returns to PreMenu, the scene the menu was started at.
            Assert.Equal(new[] { "Splashscreen", "PreMenu", "Help", "PreMenu" }, Game.scenes);
        }

        [Fact]
        public void ASceneOpenedByATapHasStartedBeforeTheNextTap()
        {
            Game.startAtMenu();
            Assert.True(Host.click("BtnSettings"));
            // One frame after the tap, Settings already shows its texts and takes the next tap.
            Engine.Frame();
            Assert.Equal("Settings", Game.text("TxtTitle"));
            Assert.True(Host.click("fr_FR"));
            Assert.Equal(LanguageCode.fr_FR, LocalizationManager.activityLanguage);
        }

        [Fact]
        public void AnAppThatOpensKeepsTheStoreLinkClosed()
        {
            Game.startAtMenu(false);
            // The app is paused and resumed 0.5 seconds after the tap, as if the other app had
            // opened. After that only its scheme URL is logged, never the store link.
            Game.click("BtnOtherApp", 0.5f);
            Engine.ApplicationPause(true);
            Engine.ApplicationPause(false);
            Engine.Run(1f);
            Assert.Equal(new[] { "url com.selbenix.ipad.dixdoigtslite://" }, Game.logged("url "));
        }

        [Fact]
        public void HelpReturnsToMenuAndSettingsButtonsSwitchState()
        {
            Game.startAtMenu();
            Game.click("BtnHelp");
            Game.click("BtnBack");
            Game.click("BtnSettings");
            Game.click("BtnSound");
            // The sound button toggles between its animated and idle sprites on each tap.
            Assert.Equal("spriteAnimated", Game.sprite("BtnSound"));
            Game.click("BtnSound");
            Assert.Equal("spriteIdle", Game.sprite("BtnSound"));
            Game.click("BtnMail");
            Assert.StartsWith("url mailto:", Game.logged("url ").Single());
            Game.click("BtnBack");
            // Without false, startAtMenu lands on Menu, not PreMenu.
            Assert.Equal(new[] { "Splashscreen", "Menu", "Help", "Menu", "Settings", "Menu" }, Game.scenes);
        }

        #endregion

        #region Letter case

        [Theory]
        [InlineData(true, "AA BB", "aa bb", "Place the letter A", "spriteUpperPrefs")]
        [InlineData(false, "aa bb", "AA BB", "Place the letter a", "spriteLowerPrefs")]
        public void TextsAndImagesFollowTheToysLetterCase(bool upper, string letters, string inverted, string piece, string image)
        {
            // The pref is set before start: 1 gives uppercase texts and images, 0 lowercase, and
            // TxtLettersInverted shows the other case.
            Game.startAtMenu(setup: () => PlayerPrefs.SetInt("display_letter_uppercase", upper ? 1 : 0));
            Assert.Equal(letters, Game.text("TxtLetters"));
            Assert.Equal(inverted, Game.text("TxtLettersInverted"));
            Assert.Equal(piece, Game.text("TxtPiece"));
            Assert.Equal(image, Game.sprite("ImgPiece"));
        }

        #endregion

        #region Small UI pieces

        [Fact]
        public void SlideshowMovesOnAndADropReachesTheArea()
        {
            Game.startAtMenu();
            Game.click("BtnHelp");
            // On the first slide there is no left button.
            Assert.Null(Host.find("btnGoLeft"));
            Game.click("btnGoRight", 0.6f);
            Assert.Equal("Place a piece on the screen.", Game.text("Slide2"));
            Assert.Null(Host.find("Slide1"));
            Assert.NotNull(Host.find("btnGoLeft"));
            Assert.Null(Game.text("TxtDropped"));
            // Dropping the piece on the tablet area sets TxtDropped, which was null before.
            Assert.True(Host.drag("Piece", "Tablet"));
            Assert.Equal("Well done!", Game.text("TxtDropped"));
        }

        [Fact]
        public void StreamingSpriteAsksForTheLargeImageOnceOnALargeScreen()
        {
            Game.startAtMenu();
            Game.click("BtnHelp");
            Assert.Equal("help-tablet.png", Game.sprite("ImgTablet"));
            var picture = Host.find("ImgTablet").GetComponent<StreamingSprite>();
            // Refreshing twice must still ask for the @2x image only once, and the sprite field
            // keeps the base name.
            picture.Refresh();
            picture.Refresh();
            Engine.Run(0.1f);
            Assert.Equal("help-tablet@2x.png", Game.sprite("ImgTablet"));
            Assert.Equal("help-tablet", picture.sprite);
        }

        [Fact]
        public void ATimerStartedAgainEndsOnceAfterTheNewStart()
        {
            Game.start();
            // Host.set fills the private _duration field with one second.
            var timer = Host.set(Host.make("Timer", typeof(CoroutineTimer)).GetComponent<CoroutineTimer>(), "_duration", 1f);
            var ended = new List<float>();
            timer.endTimer += () => ended.Add(Time.time);
            Engine.Run(0.5f);
            // The timer is started again halfway, at 0.5 seconds.
            timer.Start();
            float restarted = Time.time;
            Engine.Run(2f);
            Assert.Single(ended);
            // It ends once, one second after the new start, within two decimal places, not at the
            // first start plus one.
            Assert.Equal(restarted + 1f, ended[0], 2);
        }

        [Theory]
        [InlineData(NorvovelAppString.VOCA, "Choose a game")]
        [InlineData(NorvovelAppString.LORRENIX, "Choose a sound")]
        public void AnAppCanOverrideAText(NorvovelAppString app, string title)
        {
            Game.startAtMenu(app: app);
            Assert.Equal(title, Game.text("TxtTitle"));
        }

        [Theory]
        [InlineData(false, EnvironmentType.Production, RuntimePlatform.Android, new string[0])]
        [InlineData(true, EnvironmentType.Release, RuntimePlatform.IPhonePlayer, new[] { "TxtFullVersion", "TxtNotOnAndroid", "TxtTestBuild" })]
        public void GatesHideByLockStatePlatformAndEnvironment(bool unlocked, EnvironmentType environment, RuntimePlatform platform, string[] shown)
        {
            // Application.platform is restored in finally so that later tests run on the usual
            // platform.
            RuntimePlatform was = Application.platform;
            Application.platform = platform;
            try
            {
                Game.startAtMenu(unlocked, environment);
                Game.click("BtnHelp");
                Game.click("BtnBack");
                string[] gates = { "TxtFullVersion", "TxtNotOnAndroid", "TxtTestBuild" };
                // Only the gates found in the scene are kept. Locked Production on Android shows
                // none, while unlocked Release on iPhone shows all three.
                Assert.Equal(shown, gates.Where(g => Host.find(g) != null));
            }
            finally
            {
                Application.platform = was;
            }
        }

        #endregion

        #region Analytics

        [Fact]
        public void OpeningHelpFromTheMenuSendsItsEvents()
        {
            Game.startAtMenu(setup: () => PlayerPrefs.SetInt("display_letter_uppercase", 0));
            // The log is cleared so that only the events sent by opening Help are compared, with
            // GUA screen lines left out.
            Engine.log.Clear();
            Game.click("BtnHelp");
            Assert.Equal(new[]
            {
                "analytics GUA Event Help/ContactUs/Menu cd1=Customer cd2=No",
                "analytics Amplitude HelpOpened {ProfileType=Customer, SceneName=Menu, ToyType=LetterLow} user {LoggedIn=No, ProfileType2=Customer}",
            }, Game.logged("analytics ").Where(l => !l.StartsWith("analytics GUA screen")));
        }

        [Fact]
        public void ABadlyNamedEventFileIsSkippedAndTheNextOnesLoad()
        {
            Game.start();
            // The extra event files go under persistentDataPath/Resources/Analytics, which is
            // added to Resources.folders as one more place to load from.
            string extra = Path.Combine(Application.persistentDataPath, "Resources");
            Directory.CreateDirectory(Path.Combine(extra, "Analytics"));
            // events.json is the badly named file that must be skipped, while google_more.json
            // must still load.
            File.WriteAllText(Path.Combine(extra, "Analytics", "events.json"), "{\"events\":[]}");
            File.WriteAllText(Path.Combine(extra, "Analytics", "google_more.json"),
                "{\"events\":[{\"eventName\":\"More\",\"eventProperties\":[{\"propertyName\":\"AppName\",\"propertyValues\":[]}]}]}");
            Resources.folders.Add(extra);
            try
            {
                NorvovelAnalytics.initAnalytics(true);
                Assert.Contains("More", NorvovelAnalytics.getGoogleAnalyticsEventsNames());
            }
            finally
            {
                // The folder is removed and the analytics are loaded again, so that later tests do
                // not see the More event.
                Resources.folders.Remove(extra);
                NorvovelAnalytics.initAnalytics(true);
            }
        }

        [Fact]
        public void GoogleGettersReadTheEventFilesWhenCalledFirst()
        {
            Game.start();
            // As in a new run of the app: no getter has read the event files yet
            void fresh()
            {
                // Clearing the private isInitialized flag and the googleAnalyticsEvents field
                // makes the next getter read the files itself.
                typeof(NorvovelAnalytics).GetField("isInitialized", BindingFlags.Static | BindingFlags.NonPublic).SetValue(null, false);
                typeof(NorvovelAnalytics).GetField("googleAnalyticsEvents", BindingFlags.Static | BindingFlags.NonPublic).SetValue(null, null);
            }
            fresh();
            Assert.Equal("ContactUs", NorvovelAnalytics.getGoogleSelectedEventPropertyByName("Help", "ContactUs").propertyName);
            fresh();
            Assert.Equal(new[] { "ContactUs" }, NorvovelAnalytics.getGoogleEventPropertyArrayValues("Help"));
            fresh();
            // ContactUs is the first category of Help, index 0.
            Assert.Equal(0, NorvovelAnalytics.getGoogleCategoryIndexByName("Help", "ContactUs"));
        }

        #endregion

        #region Debug panel

        [Fact]
        public void DebugPanelInReleaseChangesLanguageShowsEventsAndDeletesSettings()
        {
            Game.startAtMenu(environment: EnvironmentType.Release);
            // In Release the debug panel's language dropdown switches the texts to French.
            Assert.True(Host.select("dropdownLanguage", "fr_FR"));
            Assert.Equal("Choisis un jeu", Game.text("TxtTitle"));
            Game.click("BtnAnalytics");
            Game.click("BtnHelp");
            Assert.Equal("HelpOpened", Game.text("eventName"));
            Assert.Equal("SceneName -> Menu", Game.text("propertyTwo"));
            // The event shown for HelpOpened is gone after eight seconds.
            Engine.Run(8f);
            Assert.Null(Host.find("eventName"));
            Game.click("BtnSeeKeychain");
            Assert.Equal("Empty", Game.text("tokenOk"));
            Assert.True(Host.select("dropdownScene", "Settings"));
            Engine.Run(0.1f);
            // The scene dropdown loads Settings within a tenth of a second.
            Assert.Equal("Settings", Engine.sceneName);
            Game.click("BtnDeleteKeychain");
            Game.click("BtnDeletePrefs");
            // Deleting the prefs leaves PlayerPrefs empty.
            Assert.Empty(PlayerPrefs.all);
        }

        [Fact]
        public void DebugPanelRemovesItselfInProduction()
        {
            Game.start();
            // In Production the debug panel removes itself within a tenth of a second, leaving no
            // object and no static instance.
            Engine.Run(0.1f);
            Assert.Null(UnityEngine.Object.FindObjectOfType<GodMode>());
            Assert.Null(GodMode.instance);
        }

        #endregion
    }
}
