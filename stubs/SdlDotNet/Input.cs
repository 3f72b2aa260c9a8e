/*
 * Stands in for SDL.NET's keys and mouse: SDL 1.2 key codes and button numbers, and the mouse's
 * cursor, position and buttons.
 */
using System.Drawing;

namespace SdlDotNet
{
    /// <summary>
    /// Only the keys and buttons the programs use appear here; SDL.NET's enums list every SDL key
    /// and button.
    /// </summary>
    public enum Key
    {
        Escape = 27,
        Space = 32,
        Zero = 48,
        Nine = 57,
        C = 99,
        L = 108,
        N = 110,
        O = 111,
        P = 112,
        Q = 113,
        R = 114,
        S = 115,
        T = 116,
        UpArrow = 273,
        DownArrow = 274,
        RightArrow = 275,
        LeftArrow = 276
    }

    public enum MouseButton
    {
        PrimaryButton = 1,
        SecondaryButton = 3
    }

    public static class Mouse
    {
        public static bool ShowCursor
        {
            set { Native.SDL_ShowCursor(value ? 1 : 0); }
        }

        public static Point MousePosition
        {
            get
            {
                int x, y;
                Native.SDL_GetMouseState(out x, out y);
                return new Point(x, y);
            }
        }

        public static bool IsButtonPressed(MouseButton button)
        {
            int x, y;
            return (Native.SDL_GetMouseState(out x, out y) & (1 << ((int)button - 1))) != 0;
        }
    }
}
