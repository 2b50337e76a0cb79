// The app unlocks only when the pieces asked for are placed, in the case of the first one;
// buying and restoring end in their error popups at once against a store where nothing is paid.
using System;
using System.IO;
using Billing;
using UnityEngine;
using Xunit;
using static Norvovel.Tests.DetectionTests;

namespace Norvovel.Tests
{
    /// <summary>
    /// Most cases start the VOCA app fresh, run the splash screen for 2.1 s and open the Unlock
    /// scene from the PreMenu.
    /// </summary>
    public class UnlockTests
    {
        /// <summary>
        /// This is null while txtToyToApply is not shown, for example once the unlocked panel
        /// replaces it.
        /// </summary>
        private static string asked => Game.text("txtToyToApply");

        private static void place(char letter) => Game.place(letter);

        /// <summary>
        /// StartsWith accepts both Unlock and UnlockSamsung, the scene that some Samsung tablets
        /// get.
        /// </summary>
        private static void startAtUnlock(NorvovelAppString app = NorvovelAppString.VOCA)
        {
            Game.start(app);
            Engine.Run(2.1f);
            Game.click("BtnUnlock");
            Assert.StartsWith("Unlock", Engine.sceneName);
        }

        [Fact]
        public void PiecesAskedForUnlockTheAppAndARestartGoesToMenu()
        {
            startAtUnlock();
            // The first letter asked is the upper-case A.
            Assert.Equal("A", asked);
            // A piece other than the one asked is not taken, and the letter asked stays A.
            place('B');
            Assert.Equal("A", asked);
            // Four pieces in all, each the letter being asked, unlock the app.
            for (int i = 0; i < 4; i++)
                place(asked[0]);
            Assert.True(GameManager.isUnlocked);
            // The first piece taken was upper case, so the saved case is upper.
            Assert.True(PlayerPrefs.GetInt("display_letter_uppercase") == 1);
            Assert.NotNull(Play.Host.find("panelUnlockedView"));
            // Exactly two app analytics events were logged, in this order: the launch and the
            // unlock in the Unlock scene.
            Assert.Equal(new[]
            {
                "analytics Amplitude AppLaunch {AppName=VOCA, KeyChainStatus=Empty} user {LoggedIn=No, ProfileType2=Visitor}",
                "analytics Amplitude AppUnlock {AppName=VOCA, KeyChainStatus=Empty, SceneName=Unlock, ToyType=Letter} user {LoggedIn=No, ProfileType2=Visitor}",
            }, Game.logged("analytics Amplitude App"));
            // Loading the first scene again is like a new run: once unlocked, the splash screen
            // leads to the Menu.
            Engine.LoadScene(Play.Host.firstScene);
            Engine.Run(2.1f);
            Assert.Equal("Menu", Engine.sceneName);
        }

        [Fact]
        public void UnlockStartedByNameReadsTheLettersAskedAndNoPieceOnceUnlocked()
        {
            // The Unlock scene is loaded by name, without the splash screen and PreMenu before it.
            Game.start(scene: "Unlock");
            for (int i = 0; i < 4; i++)
                place(asked[0]);
            Assert.True(GameManager.isUnlocked);
            // The game's output is captured to check that placing a piece after the unlock logs no
            // "[exception]" line.
            var output = new StringWriter();
            TextWriter console = Console.Out;
            Console.SetOut(output);
            try
            {
                place('A');
            }
            finally
            {
                // Restoring the console in finally keeps later tests writing to the real console
                // even if place throws.
                Console.SetOut(console);
            }
            Assert.DoesNotContain("[exception]", output.ToString());
            Assert.NotNull(Play.Host.find("panelUnlockedView"));
        }

        [Fact]
        public void FirstPieceInLowerCaseSetsTheCaseAndUpperCaseIsThenRefused()
        {
            startAtUnlock();
            place('a');
            // A lower-case first piece saves 0, and from then on every letter is asked in lower
            // case.
            Assert.Equal(0, PlayerPrefs.GetInt("display_letter_uppercase"));
            string next = asked;
            Assert.Equal(next.ToLower(), next);
            // The same letter in upper case is refused, and the letter asked stays the same.
            place(char.ToUpper(next[0]));
            Assert.Equal(next, asked);
            place(next[0]);
            // The lower-case piece is taken and a new letter is asked.
            Assert.NotEqual(next, asked);
        }

        [Fact]
        public void UnknownSamsungUnlocksWithTheReferenceTabletPickedInTheServersListAndSavesItsCopy()
        {
            string device = SystemInfo.deviceModel;
            // An unknown Samsung model sends the Unlock button to the UnlockSamsung scene, where a
            // reference tablet is picked from a list.
            SystemInfo.deviceModel = "samsung SM-T998";
            AccountServer.online(true);
            try
            {
                startAtUnlock();
                Engine.Run(0.5f);
                Assert.Equal("UnlockSamsung", Engine.sceneName);
                // The list item's object is named after the tablet and shows that name.
                Assert.Equal("Galaxy Tab A 10.1", Game.text("Galaxy Tab A 10.1"));
                Game.click("Galaxy Tab S6", 0.5f);
                // Only server lines written after this point are searched below.
                int from = AccountServer.lines.Length;
                // Its pixels are 0.0852 mm: the first tablet's A is no longer read
                place('A');
                // The piece placed at the first tablet's pixel size is no longer read, and A is
                // still asked.
                Assert.Equal("A", asked);
                // Scales the touches to the picked tablet: 0.1133 / 0.0852 ≈ 1.33, so a piece
                // spans about a third more of the smaller pixels.
                const float zoom = 0.1133f / 0.0852f;
                // A lower-case piece is taken as an answer to the A asked, and it sets the case,
                // so ToyType is logged as LetterLow.
                Game.place('a', zoom);
                for (int i = 0; i < 2; i++)
                    Game.place(asked[0], zoom);
                Assert.True(GameManager.isUnlocked);
                Assert.Single(Game.logged("analytics Amplitude AppUnlock {AppName=VOCA, KeyChainStatus=Empty, SceneName=UnlockSamsung, ToyType=LetterLow}"));
                // The server saves a copy for this device, named after the model in lower case
                // without spaces, then "_copy_from_" and the picked tablet.
                AccountServer.waitFor(l => l == "device samsungsm-t998_copy_from_Galaxy Tab S6 added", from);
            }
            finally
            {
                // The model and the server state are put back even if the test fails, since the
                // next test starts from them.
                SystemInfo.deviceModel = device;
                AccountServer.online(false);
            }
        }

        /// <summary>
        /// An unknown Samsung with the server offline gets the connection error; an unknown
        /// non-Samsung tablet is refused outright.
        /// </summary>
        [Theory]
        [InlineData("samsung SM-T998", false, "en_GB", "Connection problem. Check your internet connection.")]
        [InlineData("Unknown Tablet", true, "fr_FR", "Cette tablette n'est pas encore compatible avec les pièces. Contactez-nous.")]
        public void ATabletThatCannotReadThePiecesShowsWhyInTheTextLanguage(string model, bool online, string language, string error)
        {
            string device = SystemInfo.deviceModel;
            SystemInfo.deviceModel = model;
            AccountServer.online(online);
            try
            {
                // The saved language, not the system one, sets the language of the error.
                Game.start(setup: () => PlayerPrefs.SetString("current_language", language));
                Engine.Run(2.1f);
                Game.click("BtnUnlock");
                Assert.Equal(error, Game.text("txtDisplayError"));
            }
            finally
            {
                SystemInfo.deviceModel = device;
                AccountServer.online(false);
            }
        }

        [Fact]
        public void PhonicsAppsAskForTheLettersTheirPiecesHold()
        {
            startAtUnlock(NorvovelAppString.LORRENIX);
            // Phonics apps also ask for A first.
            Assert.Equal("A", asked);
            // the KK and phonics "a": 20 mm, isosceles, 25 mm
            touch(DetectionTests.letter(20, true, 25, 800, 400));
            // The phonics A is taken, so another letter is asked.
            Assert.NotEqual("A", asked);
        }

        [Fact]
        public void BuyingAndRestoringFailAtOnceAndTheAppStaysLocked()
        {
            Game.start();
            Engine.Run(2.1f);
            Game.click("BtnBuy");
            Assert.Equal("The purchase did not go through.", Game.text("purchaseErrorText"));
            Game.click("BtnRestore");
            Game.click("BtnRestore");
            Assert.Equal("No purchase to restore was found.", Game.text("restoreErrorText"));
            Assert.False(GameManager.isUnlocked);
            // Only the purchase reached the store log: a restore writes no "store " entry.
            Assert.Equal(new[] { "store purchase com.selbenix.unlock10doigts: not paid" }, Game.logged("store "));
        }

        /// <summary>A store where the unlock is paid: for the tests of the purchase's success only.</summary>
        private class PaidStore : IStore
        {
            /// <summary>
            /// Answers at once, inside the call, as if the store had been paid.
            /// </summary>
            public bool owns(string sku) => true;
            public void purchase(string sku, Action<bool> done) => done(true);
            public void restore(Action<bool> done) => done(true);
        }

        /// <summary>A store that answers a purchase or a restore only when the test says so.</summary>
        private class SlowStore : IStore
        {
            /// <summary>
            /// The callbacks are kept, so the test can answer them later, after the screen that
            /// asked has gone.
            /// </summary>
            public Action<bool> purchased, restored;
            public bool owns(string sku) => false;
            public void purchase(string sku, Action<bool> done) => purchased = done;
            public void restore(Action<bool> done) => restored = done;
        }

        [Fact]
        public void TheStoresLateAnswersReachNoScreenThatIsGone()
        {
            var store = new SlowStore();
            Store.current = store;
            // As on an iPad, where a restore asks the store
            RuntimePlatform platform = Application.platform;
            // With the iPhone platform, restoring goes through the store, so the SlowStore
            // receives the restore callback.
            Application.platform = RuntimePlatform.IPhonePlayer;
            try
            {
                Game.start();
                Engine.Run(2.1f);
                Game.click("BtnRestore");
                Game.click("BtnBuy");
                // Going to Help leaves the screen that asked for the purchase and the restore
                // before either answer comes.
                Game.click("BtnHelp");
                Assert.Equal("Help", Engine.sceneName);
                // Record.Exception catches whatever the late answers throw, so each can be checked
                // to be null.
                Exception restoring = Record.Exception(() => store.restored(false));
                Exception buying = Record.Exception(() => store.purchased(false));
                Assert.Null(restoring);
                Assert.Null(buying);
            }
            finally
            {
                // The other tests expect the store where nothing is paid, so that store is put
                // back.
                Store.current = new UnpaidStore();
                Application.platform = platform;
            }
        }

        [Fact]
        public void PaidPurchaseUnlocksTheApp()
        {
            Store.current = new PaidStore();
            try
            {
                Game.start();
                Engine.Run(2.1f);
                Game.click("BtnBuy");
                // The paid store answers within the click, so the success popup is shown at once.
                Assert.NotNull(Play.Host.find("purchaseSuccessPopup"));
                Assert.True(GameManager.isUnlocked);
            }
            finally
            {
                Store.current = new UnpaidStore();
            }
        }
    }
}
