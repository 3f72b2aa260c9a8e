/*
 * Stands in for SDL.NET's Font: a TrueType font opened with SDL_ttf, rendered to a surface.
 */
using System;
using System.Drawing;

namespace SdlDotNet
{
    public class Font
    {
        private readonly IntPtr handle;

        public Font(string file, int pointSize)
        {
            if (Native.TTF_Init() != 0)
                Native.Check(IntPtr.Zero, "Could not start SDL_ttf");
            handle = Native.Check(Native.TTF_OpenFont(Native.FilePath(file), pointSize), "Could not load " + file);
        }

        public bool Bold
        {
            set { Native.TTF_SetFontStyle(handle, value ? 1 : 0); }
        }

        public Surface Render(string text, Color colour)
        {
            uint packed = (uint)(colour.R | colour.G << 8 | colour.B << 16);
            return new Surface(Native.Check(Native.TTF_RenderUTF8_Blended(handle, text, packed), "Could not render \"" + text + "\""), true);
        }
    }
}
