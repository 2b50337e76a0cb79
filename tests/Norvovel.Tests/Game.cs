// Test helper: starts the game as Play does (the host's scenes and prefabs, the engine stand-in), with the
// settings in a fresh temporary folder, and reads what it did from the engine's log.
using System;
using System.IO;
using System.Linq;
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
        public static void start(NorvovelAppString app = NorvovelAppString.VOCA, Action setup = null, string scene = null)
        {
            data = Path.Combine(Path.GetTempPath(), "norvovel-tests", Guid.NewGuid().ToString("N"));
            restart(app, setup, scene);
        }

        /// <summary>Starts again on the settings of the last start, as a new run of the app would.</summary>
        public static void restart(NorvovelAppString app = NorvovelAppString.VOCA, Action setup = null, string scene = null)
        {
            Host.Start(data, app);
            setup?.Invoke();
            Engine.LoadScene(scene ?? Host.firstScene);
            Engine.Frame();
        }

        /// <summary>The scenes loaded since the start, in order, the first one included.</summary>
        public static string[] scenes => Engine.log.Where(l => l.StartsWith("scene ")).Select(l => l.Substring(6)).ToArray();
    }
}
