/*
 * Stands in for SDL.NET's Events: the SDL 1.2 event loop. Run hands key and mouse button events to
 * their handlers and raises Tick once a frame at TargetFps, until QuitApplication is called or the
 * window is closed.
 */
using System;
using System.Runtime.InteropServices;

namespace SdlDotNet
{
    public delegate void KeyboardEventHandler(object sender, KeyboardEventArgs e);
    public delegate void MouseButtonEventHandler(object sender, MouseButtonEventArgs e);
    public delegate void TickEventHandler(object sender, TickEventArgs e);

    /// <summary>
    /// Only the key is carried here; SDL.NET's KeyboardEventArgs also gives the modifiers and
    /// whether the key went down.
    /// </summary>
    public class KeyboardEventArgs : EventArgs
    {
        public readonly Key Key;

        public KeyboardEventArgs(Key key)
        {
            Key = key;
        }
    }

    public class MouseButtonEventArgs : EventArgs
    {
        public readonly MouseButton Button;

        public MouseButtonEventArgs(MouseButton button)
        {
            Button = button;
        }
    }

    /// <summary>
    /// Empty in this stub, where SDL.NET's TickEventArgs gives the tick count, elapsed time and
    /// frame rate.
    /// </summary>
    public class TickEventArgs : EventArgs
    {
    }

    public static class Events
    {
        const byte KEYDOWN = 2, KEYUP = 3, MOUSEBUTTONDOWN = 5, MOUSEBUTTONUP = 6, QUIT = 12;

        public static event KeyboardEventHandler KeyboardDown;
        public static event KeyboardEventHandler KeyboardUp;
        public static event MouseButtonEventHandler MouseButtonDown;
        public static event MouseButtonEventHandler MouseButtonUp;
        public static event TickEventHandler Tick;
        public static int TargetFps = 60;
        private static bool quit;

        public static void QuitApplication()
        {
            quit = true;
        }

        public static void Run()
        {
            quit = false;
            IntPtr ev = Marshal.AllocHGlobal(64);
            try
            {
                while (!quit)
                {
                    uint frameStart = Native.SDL_GetTicks();
                    while (!quit && Native.SDL_PollEvent(ev) != 0)
                        Dispatch(ev);
                    if (quit)
                        break;
                    if (Tick != null)
                        Tick(null, new TickEventArgs());
                    uint spent = Native.SDL_GetTicks() - frameStart;
                    uint frame = (uint)(1000 / Math.Max(1, TargetFps));
                    if (spent < frame)
                        Native.SDL_Delay(frame - spent);
                }
            }
            finally
            {
                Marshal.FreeHGlobal(ev);
            }
        }

        // SDL_KeyboardEvent holds its key code at byte 8, SDL_MouseButtonEvent its button at byte 2.
        private static void Dispatch(IntPtr ev)
        {
            switch (Marshal.ReadByte(ev))
            {
                case KEYDOWN:
                    if (KeyboardDown != null)
                        KeyboardDown(null, new KeyboardEventArgs((Key)Marshal.ReadInt32(ev, 8)));
                    break;
                case KEYUP:
                    if (KeyboardUp != null)
                        KeyboardUp(null, new KeyboardEventArgs((Key)Marshal.ReadInt32(ev, 8)));
                    break;
                case MOUSEBUTTONDOWN:
                    if (MouseButtonDown != null)
                        MouseButtonDown(null, new MouseButtonEventArgs((MouseButton)Marshal.ReadByte(ev, 2)));
                    break;
                case MOUSEBUTTONUP:
                    if (MouseButtonUp != null)
                        MouseButtonUp(null, new MouseButtonEventArgs((MouseButton)Marshal.ReadByte(ev, 2)));
                    break;
                // A closed window ends Run here with no Quit event; SDL.NET raises Quit and leaves
                // stopping to its handler.
                case QUIT:
                    quit = true;
                    break;
            }
        }
    }
}
