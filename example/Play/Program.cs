// Play: starts the game as a player would (the app's first scene), then reads typed commands from standard
// input, one a line, and prints what the game did: scene changes, URLs, clips, requests, analytics.
//   dotnet run --project example/Play -- [--app NAME] [--env ENVIRONMENT] [--data DIR] [--device MODEL] [--screen WxH] [SCENE]
using System;
using System.Globalization;
using System.Linq;
using UnityEngine;

namespace Play
{
    public static class Program
    {
        private static int printed;

        public static int Main(string[] args)
        {
            var app = NorvovelAppString.VOCA;
            string data = null, scene = null;
            for (int i = 0; i < args.Length; i++)
            {
                if (args[i] == "--app") app = (NorvovelAppString)Enum.Parse(typeof(NorvovelAppString), args[++i], true);
                else if (args[i] == "--data") data = args[++i];
                else if (args[i] == "--env") Host.environment = (EnvironmentType)Enum.Parse(typeof(EnvironmentType), args[++i], true);
                else if (args[i] == "--device") SystemInfo.deviceModel = args[++i];
                else if (args[i] == "--screen") (Screen.width, Screen.height) = (int.Parse(args[++i].Split('x')[0]), int.Parse(args[i].Split('x')[1]));
                else scene = args[i];
            }
            // Each app keeps its own settings, as on a tablet
            Host.Start(System.IO.Path.GetFullPath(data ?? System.IO.Path.Combine(".play-data", app.ToString())), app);
            Engine.LoadScene(Host.startScene(scene));
            Engine.Frame();
            flush();
            string line;
            while ((line = Console.ReadLine()) != null)
            {
                string[] words = line.Trim().Split(' ', StringSplitOptions.RemoveEmptyEntries);
                if (words.Length == 0 || words[0].StartsWith("#")) continue;
                if (words[0] == "quit") break;
                if (!run(words)) Console.WriteLine("? " + line.Trim());
                flush();
            }
            return 0;
        }

        private static bool run(string[] w)
        {
            switch (w[0])
            {
                case "wait":
                    Engine.Run(w.Length > 1 ? float.Parse(w[1], CultureInfo.InvariantCulture) : Engine.frameTime);
                    return true;
                case "touch":
                    Input.SetTouches(w.Skip(1).Select(p => p.Split(','))
                        .Select(p => new Vector2(float.Parse(p[0], CultureInfo.InvariantCulture), float.Parse(p[1], CultureInfo.InvariantCulture))).ToList());
                    Engine.Frame();
                    return true;
                case "lift":
                    Input.SetTouches(new Vector2[0]);
                    Engine.Frame();
                    return true;
                case "click":
                    if (w.Length < 2 || !Host.click(string.Join(" ", w.Skip(1)))) return false;
                    Engine.Frame();
                    return true;
                case "drag":
                    return w.Length > 2 && Host.drag(w[1], w[2]);
                case "select":
                    if (w.Length < 3 || !Host.select(w[1], string.Join(" ", w.Skip(2)))) return false;
                    Engine.Frame();
                    return true;
                case "type":
                    if (w.Length < 2 || !Host.type(w[1], string.Join(" ", w.Skip(2)))) return false;
                    Engine.Frame();
                    return true;
                case "show":
                    Console.WriteLine("scene: " + Engine.sceneName);
                    foreach (string s in Host.panels()) Console.WriteLine("panel " + s);
                    foreach (string s in Host.texts()) Console.WriteLine("text " + s);
                    foreach (string s in Host.inputs()) Console.WriteLine("input " + s);
                    foreach (string s in Host.images()) Console.WriteLine("image " + s);
                    return true;
                case "prefs":
                    if (w.Length >= 3) setPref(w[1], string.Join(" ", w.Skip(2)));
                    foreach (var p in PlayerPrefs.all) Console.WriteLine("pref " + p.Key + " = " + p.Value);
                    return true;
            }
            return false;
        }

        /// <summary>Sets a setting as the game would store it: an int, a float, else a string (not the unlock).</summary>
        private static void setPref(string key, string value)
        {
            // The unlock is the game's licence check: only the pieces placed in the Unlock scene set it
            if (key == "PlayerPrefsAppLockStatus") return;
            if (int.TryParse(value, NumberStyles.Integer, CultureInfo.InvariantCulture, out int i)) PlayerPrefs.SetInt(key, i);
            else if (float.TryParse(value, NumberStyles.Float, CultureInfo.InvariantCulture, out float f)) PlayerPrefs.SetFloat(key, f);
            else PlayerPrefs.SetString(key, value);
        }

        private static void flush()
        {
            foreach (string entry in Engine.log.Skip(printed)) Console.WriteLine("> " + entry);
            printed = Engine.log.Count;
        }
    }
}
