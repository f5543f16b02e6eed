// The start: plays the Unity player's part. It sets up the engine stand-in, builds what the first scene holds,
// runs frames and prints what the program did. It adds no game logic.
using System;
using System.IO;
using UnityEngine;

namespace Player
{
    public static class Program
    {
        public static int Main(string[] args)
        {
            // A fresh install unless a data folder to go on with is given.
            string data = args.Length > 0 ? args[0] : Path.Combine(Path.GetTempPath(), "town-player");
            if (args.Length == 0 && Directory.Exists(data)) Directory.Delete(data, true);
            EngineHost.Setup(data);
            // The program's warnings and errors and the engine's notes are echoed; its plain log lines stay in EngineHost.Lines.
            EngineHost.Echo = line => { if (line.StartsWith("[engine]") || line.StartsWith("Warning: ") || line.StartsWith("Error: ") || line.StartsWith("Exception: ")) Console.WriteLine(line); };
            Scenes.Register();
            EngineHost.LoadScene(Scenes.First);
            Scenes.Play();
            PlayerPrefs.Save();
            Console.WriteLine($"ran {Time.frameCount} frames ({Time.time:F1} s of game time), {EngineHost.Errors.Count} errors");
            return EngineHost.Errors.Count == 0 ? 0 : 1;
        }
    }
}
