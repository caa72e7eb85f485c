// Replacement for Standard Assets' cross-platform input (UnityStandardAssets.CrossPlatformInput):
// the virtual sticks' axes, set by the host.
using System.Collections.Generic;

namespace UnityStandardAssets.CrossPlatformInput
{
    public static class CrossPlatformInputManager
    {
        private static readonly Dictionary<string, float> axes = new Dictionary<string, float>();

        // The value the axis is held at; 0 for an axis nobody set.
        public static float GetAxis(string name) => axes.TryGetValue(name, out float value) ? value : 0f;

        public static void SetAxisValue(string name, float value)
        {
            axes[name] = value;
        }

        // Lets go of every axis (on scene unload).
        internal static void Reset()
        {
            axes.Clear();
        }
    }
}
