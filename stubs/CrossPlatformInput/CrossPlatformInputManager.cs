// Stand-in for Standard Assets' CrossPlatformInputManager (UnityStandardAssets.CrossPlatformInput): virtual buttons released by UI buttons.
using System.Collections.Generic;
using UnityEngine;

namespace UnityStandardAssets.CrossPlatformInput
{
    public static class CrossPlatformInputManager
    {
        static readonly Dictionary<string, int> releasedFrame = new Dictionary<string, int>();

        /// <summary>What a virtual button's UI does on release.</summary>
        public static void SetButtonUp(string name) { releasedFrame[name] = Time.frameCount; }

        /// <summary>True during the frame after the button's release, as the Standard Assets' virtual button.</summary>
        public static bool GetButtonUp(string name) =>
            releasedFrame.TryGetValue(name, out int frame) && frame == Time.frameCount - 1;

        internal static void ResetForNewWorld() { releasedFrame.Clear(); }
    }
}
