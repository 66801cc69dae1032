// Stand-in for Standard Assets' cross-platform input: a button press hands on to Input.
using UnityEngine;

namespace UnityStandardAssets.CrossPlatformInput
{
    public static class CrossPlatformInputManager
    {
        public static bool GetButtonDown(string name) => Input.GetButtonDown(name);
    }
}
