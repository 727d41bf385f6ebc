// A plain stand-in for the Unity engine: only the members that src/Idle_game.cs uses. The console
// host in example/ does the engine's part: it creates the game, sets Time.deltaTime and runs frames.
using System;

namespace UnityEngine
{
    public class MonoBehaviour
    {
    }

    public static class Time
    {
        // Seconds since the previous frame, set by the host before each Update.
        public static float deltaTime;
    }

    public static class Mathf
    {
        public static float Ceil(float f) => MathF.Ceiling(f);
        public static float Floor(float f) => MathF.Floor(f);
        public static float Sqrt(float f) => MathF.Sqrt(f);
    }

    public static class Application
    {
        // Set by Quit, as a built player is asked to end; the host stops its frames once it is set.
        public static bool quitRequested { get; private set; }

        public static void Quit()
        {
            quitRequested = true;
        }
    }
}

namespace UnityEngine.UI
{
    public class Text
    {
        public string text;
    }
}
