// Test helper: starts the game as Play does (the host's scenes and prefabs, the engine stand-in), with the
// settings in a fresh temporary folder, and reads what it did from the engine's log.
using System;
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
            Engine.LoadScene(scene ?? Host.firstScene);
            Engine.Frame();
        }

        /// <summary>Runs the splash screen to the next scene, the app unlocked or not.</summary>
        public static void startAtMenu(bool unlocked = true, EnvironmentType environment = EnvironmentType.Production, Action setup = null)
        {
            start(setup: () => { PlayerPrefs.SetInt("PlayerPrefsAppLockStatus", unlocked ? 1 : 0); setup?.Invoke(); }, environment: environment);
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
