/*
 * Stand-in for the standard assets' on-screen joystick (namespace
 * UnityStandardAssets.CrossPlatformInput): an axis reads what the host last set for it, else 0.
 */
using System.Collections.Generic;

namespace UnityStandardAssets.CrossPlatformInput
{
    public static class CrossPlatformInputManager
    {
        public static readonly Dictionary<string, float> axes = new Dictionary<string, float>();
        public static float GetAxis(string name) => axes.GetValueOrDefault(name);
    }
}
