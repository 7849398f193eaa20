// Stand-in for the engine maker's sample assets: the virtual input (CrossPlatformInputManager).
using System.Collections.Generic;

namespace UnityStandardAssets.CrossPlatformInput
{
    /// <summary>
    /// Values come only from the Set calls here, never from device input as in the sample's
    /// standalone mode.
    /// </summary>
    public static class CrossPlatformInputManager
    {
        static Dictionary<string, float> axes = new Dictionary<string, float>();
        static HashSet<string> buttons = new HashSet<string>();

        internal static void reset() { axes.Clear(); buttons.Clear(); }

        public static float GetAxis(string name) { return axes.TryGetValue(name, out float v) ? v : 0f; }
        public static bool GetButton(string name) { return buttons.Contains(name); }
        public static void SetAxis(string name, float value) { axes[name] = value; }
        public static void SetButtonDown(string name) { buttons.Add(name); }
        public static void SetButtonUp(string name) { buttons.Remove(name); }
    }
}
