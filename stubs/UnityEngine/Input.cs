// Stands in for the Unity engine's input: keys and buttons that the host presses and releases,
// and the mouse it moves. A press reads as "down" in the next frame only, a release as "up".
using System.Collections.Generic;

namespace UnityEngine
{
    public enum KeyCode
    {
        Tab, Return, Space, LeftShift, W, A, S, D, Alpha1, Alpha2, Alpha3, Alpha4
    }

    public static class Input
    {
        static readonly HashSet<string> held = new HashSet<string>();
        static readonly HashSet<string> pressed = new HashSet<string>();
        static readonly HashSet<string> released = new HashSet<string>();
        static HashSet<string> down = new HashSet<string>();
        static HashSet<string> up = new HashSet<string>();
        static float mouseMove, mouseX;

        /// <summary>Presses a key (a KeyCode name) or a button ("Fire1", "Fire2").</summary>
        public static void Press(string name)
        {
            if (held.Add(name)) pressed.Add(name);
        }

        public static void Release(string name)
        {
            if (held.Remove(name)) released.Add(name);
        }

        public static void MoveMouse(float x) => mouseMove += x;

        internal static void NextFrame()
        {
            down = new HashSet<string>(pressed);
            up = new HashSet<string>(released);
            pressed.Clear();
            released.Clear();
            mouseX = mouseMove;
            mouseMove = 0f;
        }

        internal static void Reset()
        {
            held.Clear();
            pressed.Clear();
            released.Clear();
            down.Clear();
            up.Clear();
            mouseMove = mouseX = 0f;
        }

        public static bool GetKey(KeyCode key) => held.Contains(key.ToString());
        public static bool GetKeyDown(KeyCode key) => down.Contains(key.ToString());
        public static bool GetKeyUp(KeyCode key) => up.Contains(key.ToString());
        public static bool GetButton(string buttonName) => held.Contains(buttonName);
        public static bool GetButtonUp(string buttonName) => up.Contains(buttonName);
        public static float GetAxis(string axisName) => axisName == "Mouse X" ? mouseX : 0f;
    }
}
