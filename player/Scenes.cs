// What the game's scenes hold (Unity keeps this in scene files): objects built with their serialized fields set.
using UnityEngine;

namespace Player
{
    public static class Scenes
    {
        public const string First = "Main";

        public static void Register()
        {
            EngineHost.RegisterScene(First, BuildMain);
        }

        static void BuildMain()
        {
        }

        // Runs the frames of the start and reports what happened.
        public static void Play()
        {
            EngineHost.Seconds(1f);
        }
    }
}
