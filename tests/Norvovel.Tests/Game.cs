// Test helper: starts the game as Play does (the host's scenes and prefabs, the engine stand-in), with the
// settings in a fresh temporary folder, and reads what it did from the engine's log.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using Play;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Norvovel.Tests
{
    public static class Game
    {
        /// <summary>The data folder of the last start.</summary>
        public static string data { get; private set; }

        /// <summary>A fresh data folder, the app's first scene loaded; setup runs on the settings before the start.</summary>
        public static void start(NorvovelAppString app = NorvovelAppString.VOCA, Action setup = null, string scene = null,
            EnvironmentType environment = EnvironmentType.Production)
        {
            data = Path.Combine(Path.GetTempPath(), "norvovel-tests", Guid.NewGuid().ToString("N"));
            Host.environment = environment;
            restart(app, setup, scene);
        }

        /// <summary>Starts again on the settings of the last start, as a new run of the app would.</summary>
        public static void restart(NorvovelAppString app = NorvovelAppString.VOCA, Action setup = null, string scene = null)
        {
            // A new run of the app loads its own lesson tree: the app may differ from the last test's
            typeof(ZonesManager).GetField("isInitialized", BindingFlags.Static | BindingFlags.NonPublic).SetValue(null, false);
            Host.Start(data, app);
            setup?.Invoke();
            Engine.LoadScene(Host.startScene(scene));
            Engine.Frame();
        }

        /// <summary>Runs the splash screen to the next scene: PreMenu, or once the app is unlocked with its pieces, Menu.</summary>
        public static void startAtMenu(bool unlocked = true, EnvironmentType environment = EnvironmentType.Production, Action setup = null,
            NorvovelAppString app = NorvovelAppString.VOCA)
        {
            start(app, setup, environment: environment);
            Engine.Run(2.1f);
            if (!unlocked) return;
            unlock();
            restart(app);
            Engine.Run(2.1f);
        }

        /// <summary>Starts the app, unlocks it with its pieces, then starts it again at that scene.</summary>
        public static void startUnlocked(NorvovelAppString app = NorvovelAppString.VOCA, Action setup = null, string scene = null)
        {
            start(app, setup);
            Engine.Run(2.1f);
            unlock();
            restart(app, scene: scene);
        }

        /// <summary>Unlocks the app from the PreMenu as a player who owns the pieces does: the Unlock scene, then each letter
        /// it asks for placed with touches, in the case the settings show.</summary>
        public static void unlock()
        {
            click("BtnUnlock");
            bool upper = PlayerPrefs.GetInt("display_letter_uppercase", 1) == 1;
            for (int i = 0; i < 6 && Host.find("panelUnlockedView") == null; i++)
            {
                char asked = text("txtToyToApply")[0];
                place(upper ? char.ToUpper(asked) : char.ToLower(asked));
            }
            Assert.True(GameManager.isUnlocked);
        }

        /// <summary>The letters A to I of the letter apps in both cases, and a to i of KK and the phonics app: shortest side,
        /// isosceles, long side.</summary>
        private static readonly Dictionary<char, (float, bool, float)> letters = new Dictionary<char, (float, bool, float)>
        {
            { 'A', (27, true, 34) }, { 'B', (27, false, 38) }, { 'C', (24, false, 30) }, { 'D', (24, false, 38) }, { 'E', (24, true, 42) },
            { 'F', (21, false, 42) }, { 'G', (21, true, 38) }, { 'H', (27, false, 30) }, { 'I', (21, true, 42) },
            { 'a', (15, false, 22) }, { 'b', (15, true, 34) }, { 'c', (15, false, 26) }, { 'd', (18, false, 34) }, { 'e', (18, true, 22) },
            { 'f', (12, true, 30) }, { 'g', (18, false, 38) }, { 'h', (18, false, 26) }, { 'i', (12, true, 22) },
        };

        private static readonly Dictionary<char, (float, bool, float)> phonicsLetters = new Dictionary<char, (float, bool, float)>
        {
            { 'a', (20, true, 25) }, { 'b', (20, false, 25) }, { 'c', (15, false, 35) }, { 'd', (20, false, 30) }, { 'e', (25, true, 30) },
            { 'f', (15, false, 20) }, { 'g', (15, true, 35) }, { 'h', (15, false, 25) }, { 'i', (20, true, 30) },
        };

        /// <summary>Places that letter's piece at (800,400), lifts it and lets the game answer; on a tablet of smaller pixels,
        /// its touches lie zoom times farther apart.</summary>
        public static void place(char letter, float zoom = 1)
        {
            bool phonics = Host.app == NorvovelAppString.KK || Host.app == NorvovelAppString.LORRENIX;
            var (d1, iso, d2) = phonics ? phonicsLetters[char.ToLower(letter)] : letters[letter];
            DetectionTests.touch(DetectionTests.letter(d1, iso, d2, 800, 400).Select(p => p * zoom).ToArray());
            DetectionTests.touch();
            Engine.Run(2.1f);
        }

        /// <summary>Clicks the object of that name, then runs the game for that long.</summary>
        public static void click(string name, float wait = 0.1f)
        {
            Assert.True(Host.click(name), name + " not found");
            Engine.Run(wait);
        }

        /// <summary>The text shown by the active object of that name, null when it is not shown.</summary>
        public static string text(string name) => Host.find(name)?.GetComponent<UnityEngine.UI.Text>().text;

        public static string sprite(string name) => Host.find(name)?.GetComponent<UnityEngine.UI.Image>().sprite?.name;

        /// <summary>What the game did (URLs, scenes, analytics...) whose entry starts with prefix.</summary>
        public static string[] logged(string prefix) => Engine.log.Where(l => l.StartsWith(prefix)).ToArray();

        /// <summary>The scenes loaded since the start, in order, the first one included.</summary>
        public static string[] scenes => Engine.log.Where(l => l.StartsWith("scene ")).Select(l => l.Substring(6)).ToArray();
    }
}
