/*
 * Stands in for SDL.NET's Video: opens the SDL 1.2 window, names it and hands out its surface.
 */
using System;

namespace SdlDotNet
{
    public static class Video
    {
        private static Surface screen;

        public static Surface Screen
        {
            get { return screen; }
        }

        public static string WindowCaption
        {
            set { Native.SDL_WM_SetCaption(value, value); }
        }

        // Both programs open a window, so the depth is checked for a window.
        public static int BestBitsPerPixel(int width, int height, bool fullScreen)
        {
            if (Native.SDL_InitSubSystem(Native.INIT_VIDEO) != 0)
                return 0;
            return Native.SDL_VideoModeOK(width, height, 32, 0);
        }

        public static Surface SetVideoMode(int width, int height, int bitsPerPixel)
        {
            return SetVideoModeWindow(width, height, bitsPerPixel);
        }

        // Gives null where SDL can open no window, as the callers test.
        public static Surface SetVideoModeWindow(int width, int height, int bitsPerPixel)
        {
            Native.SDL_InitSubSystem(Native.INIT_VIDEO);
            IntPtr handle = Native.SDL_SetVideoMode(width, height, bitsPerPixel, 0);
            screen = handle == IntPtr.Zero ? null : new Surface(handle, false);
            return screen;
        }
    }
}
