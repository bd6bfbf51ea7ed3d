/*
 * Every member has an empty body: the register call returns 0, and the callbacks passed to the
 * others are never invoked, so calls have no effect.
 */
using System;
using UnityEngine;

namespace WebGLSupport
{
    internal class WebGLInputMobilePlugin
    {
        public static int WebGLInputMobileRegister(Action<int> OnTouchEnd)
        {
            return 0;
        }

        public static void WebGLInputMobileOnFocusOut(int id, Action<int> OnFocusOut) { }
    }

    internal static class WebGLWindowPlugin
    {
        public static void WebGLWindowOnFocus(Action cb) { }
        public static void WebGLWindowOnBlur(Action cb) { }
        public static void WebGLWindowInjectFullscreen() { }
    }
}
