// The game starts, initialises localization and detection, and leaves the splash screen for
// the scene that the unlock state asks for, never before two seconds.
using Selbenix.M_Detection;
using Selbenix.M_Localization;
using UnityEngine;
using Xunit;

namespace Norvovel.Tests
{
    /// <summary>
    /// Each case starts a fresh game in a new settings folder and drives the engine clock by hand
    /// with Engine.Run.
    /// </summary>
    public class StartTests
    {
        [Theory]
        [InlineData(false, false, "PreMenu")]
        [InlineData(true, false, "Menu")]
        [InlineData(true, true, "SignIn")]
        public void SplashscreenLeavesForTheSceneOfTheUnlockState(bool unlocked, bool codePending, string expected)
        {
            // Starting fresh leaves the app locked, with no saved language and no sign-in code
            // pending.
            Game.start();
            if (unlocked)
            {
                // The splash screen has to be left first, since the unlock button is on the
                // PreMenu.
                Engine.Run(2.1f);
                Game.unlock();
            }
            // The restart keeps the same settings folder, so the unlock is kept; the setup writes
            // the pending-code flag before the first scene loads.
            Game.restart(setup: () => PlayerPrefs.SetInt("sign_in_has_to_activate_code", codePending ? 1 : 0));
            // 1.9 s and then 0.2 s more place the scene change between them: still splash at 1.9
            // s, the next scene by 2.1 s.
            Engine.Run(1.9f);
            Assert.Equal(new[] { "Splashscreen" }, Game.scenes);
            Engine.Run(0.2f);
            Assert.Equal(new[] { "Splashscreen", expected }, Game.scenes);
            // The GameManager is created once and kept across scenes
            Assert.Single(Object.FindObjectsOfType<GameManager>());
        }

        [Fact]
        public void ShapeTogetherSplashscreenLoadsMenuAfterTwoSeconds()
        {
            // The SHAPETOGETHER app has its own splash screen and goes straight to the Menu, with
            // no unlock.
            Game.start(NorvovelAppString.SHAPETOGETHER);
            Engine.Run(1.9f);
            Assert.Equal(new[] { "SplashscreenEnigma" }, Game.scenes);
            Engine.Run(0.2f);
            Assert.Equal(new[] { "SplashscreenEnigma", "Menu" }, Game.scenes);
        }

        [Fact]
        public void StartLoadsTheTextsInTheSystemLanguageAndTheDeviceScale()
        {
            Game.start();
            Engine.Run(0.1f);
            Assert.Equal(LanguageCode.en_GB, LocalizationManager.mainLanguage);
            Assert.Equal("No internet connection.", LocalizationManager.getLocalizedText("txt-multi-nointernet"));
            Assert.Equal(DetectionConfiguration.Local, DetectionManager.configuration);
            // 0.1133 is the pixel size in mm, compared to four decimals.
            Assert.Equal(0.1133f, DetectionManager.globalPixelDimensions.x, 4);
        }

        [Fact]
        public void SavedLanguageWinsOverTheSystemLanguage()
        {
            // The setup runs after the settings are opened but before the first scene, so the
            // saved language is in place when the texts load.
            Game.start(setup: () => PlayerPrefs.SetString("current_language", "fr_FR"));
            Engine.Run(0.1f);
            Assert.Equal("Pas de connexion internet.", LocalizationManager.getLocalizedText("txt-multi-nointernet"));
        }
    }
}
