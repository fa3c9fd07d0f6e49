// Stand-in for Unity's Standard Assets cross-platform input (UnityStandardAssets.CrossPlatformInput):
// a table of button and axis states that the on-screen controls, here the host, set.
using System.Collections.Generic;

namespace UnityStandardAssets.CrossPlatformInput
{
    public static class CrossPlatformInputManager
    {
        static readonly HashSet<string> held = new HashSet<string>();
        static readonly Dictionary<string, float> axes = new Dictionary<string, float>();

        public static void SetButtonDown(string name) => held.Add(name);
        public static void SetButtonUp(string name) => held.Remove(name);
        public static bool GetButton(string name) => held.Contains(name);
        public static void SetAxis(string name, float value) => axes[name] = value;
        public static float GetAxis(string name) => axes.GetValueOrDefault(name);

        internal static void Clear()
        {
            held.Clear();
            axes.Clear();
        }
    }
}
