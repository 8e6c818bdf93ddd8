// Stand-in for TheNextFlow's Mobile Native Popups alert dialog, and the host's side of it (UnityHost.NativeDialog):
// the dialog prints and stays open until the host answers it.
using System;
using System.Linq;
using UnityEngine;

namespace TheNextFlow.UnityPlugins
{
    public static class MobileNativePopups
    {
        public static void OpenAlertDialog(string title, string message, string button1, string button2, Action onButton1, Action onButton2)
        {
            string text = string.Join(" ", new[] { title, message, "[1: " + button1 + "]", "[2: " + button2 + "]" }.Where(s => !string.IsNullOrEmpty(s)));
            UnityHost.NativeDialog.Open(text, onButton1, onButton2);
        }
    }
}

namespace UnityHost
{
    public static class NativeDialog
    {
        static Action action1, action2;

        // The text of the open dialog, or null.
        public static string Current { get; private set; }

        internal static void Open(string text, Action onButton1, Action onButton2)
        {
            Current = text;
            action1 = onButton1;
            action2 = onButton2;
            Debug.Log("Dialog: " + text);
        }

        // Presses button 1 or 2 of the open dialog: closes it, then runs that button's action.
        public static bool Answer(int button)
        {
            if (Current == null || (button != 1 && button != 2))
                return false;
            Action a = button == 1 ? action1 : action2;
            Current = null;
            action1 = action2 = null;
            a?.Invoke();
            return true;
        }
    }
}
