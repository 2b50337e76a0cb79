// The sign-in wizard against the account server stand-in (create an account, log in with the
// e-mailed code, the offline and later exits) and the account sync at launch, then the rules they rest on.
using System;
using System.Collections.Generic;
using System.Linq;
using Play;
using Selbenix.M_Keychain;
using Selbenix.M_Server;
using UnityEngine;
using Xunit;

namespace Norvovel.Tests
{
    /// <summary>
    /// xUnit builds a new instance for each test, so the constructor runs before every test and
    /// Dispose after it. The single account server process serves the whole run, so the random
    /// e-mail keeps each test's account apart from those of other tests.
    /// </summary>
    public class AccountTests : IDisposable
    {
        /// <summary>The texts on screen, without the font that Play prints after each.</summary>
        private static IEnumerable<string> texts => Host.texts().Select(t => t.EndsWith("]") ? t.Substring(0, t.LastIndexOf(" [")) : t);

        /// <summary>
        /// The whole summary the server prints after saving the account that signUp("Emma", "Leo")
        /// creates. Tests wait for "account " + email + this exact text, so a change in the saved
        /// children, devices or products makes waitFor time out instead of matching.
        /// </summary>
        private const string SAVED = " saved: 2 children [Emma, Leo]; 1 devices [samsungsm-t580]; 1 products [VOCA]";

        /// <summary>
        /// The e-mail is "anna." plus the first eight hex digits of a new GUID, so each test
        /// creates an account that the shared server has not seen before.
        /// </summary>
        private readonly string email = "anna." + Guid.NewGuid().ToString("N").Substring(0, 8) + "@mail.example";

        /// <summary>
        /// ServerUser.session and ServerUser.user are static, so without clearing them a test would
        /// start with the previous test's signed-in user.
        /// </summary>
        public AccountTests()
        {
            AccountServer.online(true);
            ServerUser.session = null;
            ServerUser.user = null;
        }

        /// <summary>
        /// Turns the network off again after each test, so what follows in the same process starts
        /// without the server unless it opts in.
        /// </summary>
        public void Dispose() => AccountServer.online(false);

        [Fact]
        public void NewEmailCreatesTheAccountWithTwoChildrenThenThanksAndMenu()
        {
            Game.startUnlocked(scene: "SignIn");
            Engine.Run(0.5f);
            // Counts the server lines printed so far, so the waitFor below only matches a save
            // that this sign-up made.
            int from = AccountServer.lines.Length;
            signUp("Emma", "Leo");
            Assert.Contains("Title: Thank you!", texts);
            // The third space-separated word of each logged analytics line is the step name; the
            // order checked is that of the wizard's screens.
            Assert.Equal(new[] { "SignInStart", "SignInUserType", "SignInCountryLanguage", "SignInEmail", "SignInSuccess" },
                Game.logged("analytics Amplitude SignIn").Select(l => l.Split(' ')[2]));
            AccountServer.waitFor(l => l == "account " + email + SAVED, from);
            // The next assertion's years come from signUp: the first child keeps the shown year,
            // Now.Year - 15, and for Leo, i = 1 picks Now.Year - 5 + 1, which is Now.Year - 4.
            Assert.Equal(AnalyticsPropertyKeyChainStatus.TokenOK, AccountManager.getKeychainStatus());
            // Emma's birthday left at the one shown (1 / 1 / first year), Leo's year picked
            Assert.Equal(new[] { "Emma " + (DateTime.Now.Year - 15) + "-01-01 00:00:00", "Leo " + (DateTime.Now.Year - 4) + "-01-01 00:00:00" },
                AccountManager.getCurrentUserInKeychain().children.Select(c => c.firstName + " " + c.birthDate.date));
            // The test expects the thank-you screen to give way to the menu within 5.1 seconds.
            Engine.Run(5.1f);
            Assert.Equal("Menu", Game.scenes.Last());
        }

        [Fact]
        public void KnownEmailLogsInWithTheEmailedCodeAndAWrongCodeIsRefused()
        {
            // Creating the account on the server first makes the e-mail a known one, so the wizard
            // takes the log-in path with an e-mailed code.
            AccountServer.send("POST", "/api/user/", "{\"email\":\"" + email + "\",\"password\":\"\"}");
            signInFromTheUnlock();
            Engine.Run(0.5f);
            click("HaveAccount");
            type("AccountEmail", email);
            click("AccountEmailOK");
            click("SendCode");
            Assert.Contains("CodeInfo: We have sent you an e-mail with your code.", texts);
            // A code of all zeros is expected to be refused before the real code, which codeFor
            // reads from the line the server printed for this e-mail.
            type("Code", "000000");
            click("CodeOK");
            // Running the engine lets the server's reply arrive and the screen update before the
            // text is checked.
            Engine.Run(0.1f);
            Assert.Contains("CodeInfo: This code is not valid.", texts);
            type("Code", AccountServer.codeFor(email));
            click("CodeOK");
            Engine.Run(0.1f);
            Assert.Contains("Title: Thank you!", texts);
            Assert.Single(Game.logged("analytics Amplitude LoginSuccess {SignInSource=Unlock}"));
            Assert.Equal(email, ServerUser.user.email);
            // After log-in, the same token must be in ServerUser.session, in PlayerPrefs and in
            // the keychain user.
            Assert.Equal(ServerUser.session.token, PlayerPrefs.GetString("session_token"));
            Assert.Equal(ServerUser.session.token, AccountManager.getCurrentUserInKeychain().token);
        }

        [Fact]
        public void WithoutTheServerTheOfflineScreenShowsAndTheAccountIsCreatedAtTheNextLaunch()
        {
            AccountServer.online(false);
            Game.startUnlocked(scene: "SignIn");
            Engine.Run(0.5f);
            signUp("Emma");
            Assert.Contains("Title: No internet connection.", texts);
            click("ContinueSignIn");
            Assert.Equal("Menu", Game.scenes.Last());
            // A value of 1 records that the account still has to be created on the server.
            Assert.Equal(1, PlayerPrefs.GetInt("has_to_try_create_user"));

            AccountServer.online(true);
            int from = AccountServer.lines.Length;
            // The restart with the network back on is expected to create the account that was owed
            // and to clear the flag to 0.
            Game.restart();
            Engine.Run(0.5f);
            AccountServer.waitFor(l => l.StartsWith("account " + email + " saved: 1 children [Emma]"), from);
            Assert.Equal(0, PlayerPrefs.GetInt("has_to_try_create_user"));
        }

        [Theory]
        [InlineData(true)]
        [InlineData(false)]
        public void LaterLinkShowsOnceTheAppIsUnlockedAndLeavesForTheMenu(bool unlocked)
        {
            // Unlocked at the launch, or just now in the Unlock scene, which then opens the sign-in
            if (unlocked)
            {
                Game.startUnlocked(scene: "SignIn");
            }
            else
            {
                signInFromTheUnlock();
            }
            Engine.Run(0.5f);
            // HaveAccount is expected only on the path through the Unlock scene.
            Assert.Equal(!unlocked, Host.find("HaveAccount") != null);
            // click with required false reports whether Later was on screen; without it the scene
            // must stay SignIn.
            Assert.Equal(unlocked, click("Later", false));
            Assert.Equal(unlocked ? "Menu" : "SignIn", Game.scenes.Last());
        }

        [Fact]
        public void RestartRefreshesTheSessionAndSyncsWithoutDuplicates()
        {
            Game.startUnlocked(scene: "SignIn");
            Engine.Run(0.5f);
            signUp("Emma", "Leo");
            // Two restarts in a row: each must refresh the token and print exactly the same
            // summary, so a sync that added children, devices or products twice would fail the
            // exact match.
            for (int run = 0; run < 2; run++)
            {
                string token = PlayerPrefs.GetString("session_token");
                // Clearing the statics makes each restart behave as a fresh launch that reads the
                // token saved in PlayerPrefs.
                ServerUser.session = null;
                ServerUser.user = null;
                int from = AccountServer.lines.Length;
                Game.restart();
                Engine.Run(0.5f);
                AccountServer.waitFor(l => l == "account " + email + SAVED, from);
                Assert.NotEqual(token, PlayerPrefs.GetString("session_token"));
                Assert.Equal(1, PlayerPrefs.GetInt("is_user_sync_server"));
            }
        }

        [Theory]
        [InlineData("", "not-an-email", "UserEmail: \"not-an-email\" marked E82118")]
        [InlineData("", "anna@mail.invalid", "EmailError: This e-mail address is not valid.")]
        [InlineData("anna@mail.example", "anna@mail", "UserEmail: \"anna@mail\" marked E82118")]
        public void GetEmailShowsTheErrorOfAMalformedOrARefusedEmail(string before, string address, string expected)
        {
            Game.startUnlocked(scene: "SignIn");
            Engine.Run(0.5f);
            click("Teacher");
            click("UserTypeNext");
            click("French");
            choose("Country", "France");
            click("CountryNext");
            type("UserName", "Anna");
            // A valid address first, then edited to the one tried
            if (before != "") type("UserEmail", before);
            type("UserEmail", address);
            click("EmailOK");
            Engine.Run(0.1f);
            // Input fields are searched as well as texts, because the malformed cases expect the
            // message in the UserEmail field's description and the refused case expects it in
            // EmailError.
            Assert.Contains(expected, texts.Concat(Host.inputs()));
            // The wizard must still be on its e-mail screen, found through the parent of the Title
            // text.
            Assert.Equal("SignInGetEmail", Host.find("Title").transform.parent.name);
        }

        [Fact]
        public void EachChildKeepsTheBirthdayShownWhenTheMonthOrTheChildShownChanges()
        {
            Game.startUnlocked(scene: "SignIn");
            Engine.Run(0.5f);
            click("Parent");
            click("UserTypeNext");
            type("ChildName", "Emma");
            // Both children are set to the 31st of January before the month changes.
            choose("BirthDay", "31");
            click("AddChild");
            type("ChildName", "Leo");
            choose("BirthDay", "31");
            // February has no 31st: the day shown goes back to 1
            choose("BirthMonth", "2");
            Assert.Contains("BirthDayLabel: 1", texts);
            // Emma, born on a 31st, while February is shown
            click("Child(Clone)");
            Assert.Contains("BirthDayLabel: 31", texts);
            click("ChildrenNext");
            // Neither child picks a year, so both keep the shown one: Emma stays on 31 January and
            // Leo on 1 February after the reset.
            int year = DateTime.Now.Year - 15;
            Assert.Equal(new[] { "Emma " + year + "-01-31 00:00:00", "Leo " + year + "-02-01 00:00:00" },
                Selbenix.Scenes.SignIn.SignIn.instance.userSignIn.children.Select(c => c.firstName + " " + c.birthDate.date));
        }

        [Theory]
        [InlineData("nobody@mail.example", "No account is linked to this e-mail.")]
        [InlineData("somebody@mail.invalid", "This e-mail address is unavailable.")]
        public void AccountEmailShowsTheTextOfTheServersRefusal(string address, string expected)
        {
            signInFromTheUnlock();
            Engine.Run(0.5f);
            click("HaveAccount");
            type("AccountEmail", address);
            click("AccountEmailOK");
            // The error text is expected to be the one the server sends for each refused address.
            Assert.Contains("AccountEmailError: " + expected, texts);
        }

        [Fact]
        public void SyncRaisesTheVersionOfThisAppOnly()
        {
            Session session = JsonUtility.FromJson<Session>(AccountServer.send("POST", "/api/user/", "{\"email\":\"" + email + "\",\"password\":\"\"}"));
            // The server starts with this app at version 0.5 and another app at version 0.5.
            AccountServer.send("PUT", "/api/user/", "{\"products\":[{\"typeString\":\"VOCA\",\"version\":\"0.5\"},{\"typeString\":\"DIXD\",\"version\":\"0.5\"}]}", session.token);
            // The setup stores the token, the refresh token and the keychain user before launch,
            // so the game starts as signed in.
            Game.start(setup: () =>
            {
                PlayerPrefs.SetString("session_token", session.token);
                PlayerPrefs.SetString("sessions_refresh", session.refresh);
                Keychain.write(KeychainItem.User, new User { email = email, token = session.token }.ToString());
            });
            Engine.Run(0.5f);
            // Only this app's version is raised to 1; the other app keeps 0.5.
            Assert.Equal(new[] { "VOCA 1", "DIXD 0.5" }, AccountManager.accountUser.products.Select(p => p.typeString + " " + p.version));
        }

        [Fact]
        public void UnlockOfAnotherAppAddsItOnceToTheUserAndEachChildOnTheServer()
        {
            Session session = JsonUtility.FromJson<Session>(AccountServer.send("POST", "/api/user/", "{\"email\":\"" + email + "\",\"password\":\"\"}"));
            // The server user has this app and a child with no products.
            AccountServer.send("PUT", "/api/user/", "{\"products\":[{\"typeString\":\"VOCA\",\"version\":\"1\"}],\"children\":[{\"firstName\":\"Emma\",\"products\":[]}]}", session.token);
            Game.start(NorvovelAppString.DIXD, () =>
            {
                PlayerPrefs.SetString("session_token", session.token);
                PlayerPrefs.SetString("sessions_refresh", session.refresh);
                Keychain.write(KeychainItem.User, new User { email = email, token = session.token }.ToString());
            });
            Engine.Run(0.5f);
            // Unlocked again, as after a reinstall: the app is not added twice
            for (int unlock = 0; unlock < 2; unlock++)
            {
                int from = AccountServer.lines.Length;
                AccountManager.unlockNewApp();
                Engine.Run(0.1f);
                AccountServer.waitFor(l => l == "account " + email + " saved: 1 children [Emma]; 1 devices [samsungsm-t580]; 2 products [VOCA, DIXD]", from);
            }
            // Unlocking adds the new app to the child as well as to the user.
            Assert.Equal(new[] { "DIXD" }, AccountManager.accountUser.children[0].products.Select(p => p.typeString));
            Assert.True(AccountManager.accountUser.hasSmartNumbers);
        }

        [Fact]
        public void KeychainUserMergesWithTheServerUserByNameWithoutDuplicates()
        {
            Session session = JsonUtility.FromJson<Session>(AccountServer.send("POST", "/api/user/", "{\"email\":\"" + email + "\",\"password\":\"\"}"));
            var other = new Device { device = "samsungsm-t865", widthResolution = 2560, heightResolution = 1600 };
            Game.start(setup: () =>
            {
                // The server copy carries this device plus another one and the children in Leo,
                // Emma order; the keychain copy has only this device and lists Emma first.
                ServerUser.session = session;
                ServerUser.user = new User
                {
                    email = email,
                    products = apps("VOCA 0", "DIXD 0"),
                    devices = new List<Device> { NorvovelDeviceUtility.getCurrentDevice(), other },
                    children = new List<Child> { new Child { firstName = "Leo", products = apps("VOCA 7", "DIXD 0") }, new Child { firstName = "Emma", products = apps("VOCA 3", "POM 0") } },
                };
                Keychain.write(KeychainItem.User, new User
                {
                    email = email,
                    products = apps("VOCA 0"),
                    devices = new List<Device> { NorvovelDeviceUtility.getCurrentDevice() },
                    children = new List<Child> { new Child { firstName = "Emma", products = apps("VOCA 0") }, new Child { firstName = "Leo", products = apps("VOCA 0") } },
                }.ToString());
            });
            Engine.Run(0.5f);
            User user = AccountManager.accountUser;
            // Products are merged by name, so the keychain's copy of this app does not add a
            // second entry.
            Assert.Equal(new[] { "VOCA", "DIXD" }, user.products.Select(p => p.typeString));
            Assert.Equal(new[] { "samsungsm-t580", "samsungsm-t865" }, user.devices.Select(d => d.device));
            // Children are matched by first name and follow the keychain's order; the server's
            // usages of 3 and 7 replace the keychain's 0, and POM and DIXD come only from the
            // server. Products with a usage of 0 print without a number.
            Assert.Equal(new[] { "Emma VOCA 3 POM", "Leo VOCA 7 DIXD" },
                user.children.Select(c => c.firstName + " " + string.Join(" ", c.products.Select(p => p.timeUsage > 0 ? p.typeString + " " + p.timeUsage : p.typeString))));
            // No start line is given, so any matching line printed so far counts; the unique
            // e-mail keeps other tests' lines from matching.
            AccountServer.waitFor(l => l == "account " + email + " saved: 2 children [Emma, Leo]; 2 devices [samsungsm-t580, samsungsm-t865]; 2 products [VOCA, DIXD]");
        }

        #region Player

        /// <summary>The wizard as a parent fills it in: the children (the first one's birthday left as shown, a year picked for the
        /// others), English and France, the name and this test's e-mail.</summary>
        private void signUp(params string[] children)
        {
            click("Parent");
            click("UserTypeNext");
            for (int i = 0; i < children.Length; i++)
            {
                if (i > 0) click("AddChild");
                type("ChildName", children[i]);
                // Only children after the first pick a year: i = 1 gives Now.Year - 4, and i = 2
                // gives Now.Year - 3.
                if (i > 0) choose("BirthYear", (DateTime.Now.Year - 5 + i).ToString());
            }
            click("ChildrenNext");
            click("English");
            choose("Country", "France");
            click("CountryNext");
            type("UserName", "Anna");
            type("UserEmail", email);
            click("EmailOK");
            // Lets the reply to EmailOK arrive before the caller checks the screen.
            Engine.Run(0.1f);
        }

        /// <summary>
        /// Each action is followed by one frame so that the UI reacts before the next step. With
        /// required false, a missing control returns false instead of failing the test.
        /// </summary>
        private static bool click(string name, bool required = true)
        {
            bool clicked = Host.click(name);
            Assert.True(clicked || !required, name + " is not on screen");
            Engine.Frame();
            return clicked;
        }

        private static void type(string name, string text)
        {
            Assert.True(Host.type(name, text), name + " is not on screen");
            Engine.Frame();
        }

        private static void choose(string name, string option)
        {
            Assert.True(Host.select(name, option), name + " has no option " + option);
            Engine.Frame();
        }

        /// <summary>The sign-in as the Unlock scene opens it once the pieces are placed (no account on this device yet).</summary>
        private static void signInFromTheUnlock()
        {
            // Runs for 2.1 seconds before unlocking, then clicks BtnSuccess, which leads to the
            // sign-in from the Unlock scene.
            Game.start();
            Engine.Run(2.1f);
            Game.unlock();
            Game.click("BtnSuccess");
        }

        /// <summary>
        /// Each entry is "name usage", so "VOCA 7" gives typeString VOCA, timeUsage 7 and version
        /// "1". An entry without a space throws at a[1], and a usage that is not a number throws in
        /// int.Parse.
        /// </summary>
        private static List<NorvovelApp> apps(params string[] apps) =>
            apps.Select(a => a.Split(' ')).Select(a => new NorvovelApp { typeString = a[0], timeUsage = int.Parse(a[1]), version = "1" }).ToList();

        #endregion
    }
}
