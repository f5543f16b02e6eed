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
            string data = args.Length > 0 ? args[0] : Path.Combine(Path.GetTempPath(), "town-player");
            EngineHost.Setup(data);
            EngineHost.Echo = line => Console.WriteLine(line);
            Scenes.Register();
            EngineHost.LoadScene(Scenes.First);
            Scenes.Play();
            Console.WriteLine($"ran {Time.frameCount} frames ({Time.time:F1} s of game time), {EngineHost.Errors.Count} errors");
            return EngineHost.Errors.Count == 0 ? 0 : 1;
        }
    }
}
