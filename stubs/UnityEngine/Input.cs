// Stand-in for UnityEngine.Input and KeyCode: a key pressed by the host (UnityHost.Engine.PressKey) is down for one frame.
using UnityHost;

namespace UnityEngine
{
    public enum KeyCode
    {
        Escape = 27,
        A = 97,
    }

    public static class Input
    {
        public static bool GetKeyDown(KeyCode key) => Engine.keysDown.Contains(key);
    }
}
