/*
 * Stands in for SDL.NET: the calls into Debian's SDL 1.2 libraries (SDL, SDL_image, SDL_ttf,
 * SDL_mixer, SDL_gfx) that the other files of this replacement make, and the path mending that
 * every file name goes through before it reaches them.
 */
using System;
using System.IO;
using System.Runtime.InteropServices;

namespace SdlDotNet
{
    [StructLayout(LayoutKind.Sequential)]
    struct SdlRect
    {
        public short X, Y;
        public ushort W, H;

        public SdlRect(int x, int y, int w, int h)
        {
            X = (short)x; Y = (short)y; W = (ushort)w; H = (ushort)h;
        }
    }

    [StructLayout(LayoutKind.Sequential)]
    struct SdlSurface
    {
        public uint Flags;
        public IntPtr Format;
        public int W, H;
        public ushort Pitch;
        public IntPtr Pixels;
    }

    static class Native
    {
        const string Sdl = "libSDL-1.2.so.0";
        const string Image = "libSDL_image-1.2.so.0";
        const string Ttf = "libSDL_ttf-2.0.so.0";
        const string Mixer = "libSDL_mixer-1.2.so.0";
        const string Gfx = "libSDL_gfx.so.15";

        public const uint INIT_AUDIO = 0x10, INIT_VIDEO = 0x20;
        public const uint SRCCOLORKEY = 0x1000;

        [DllImport(Sdl)] public static extern int SDL_InitSubSystem(uint flags);
        [DllImport(Sdl)] public static extern IntPtr SDL_GetError();
        [DllImport(Sdl)] public static extern IntPtr SDL_SetVideoMode(int w, int h, int bpp, uint flags);
        [DllImport(Sdl)] public static extern int SDL_VideoModeOK(int w, int h, int bpp, uint flags);
        [DllImport(Sdl)] public static extern void SDL_WM_SetCaption(string title, string icon);
        [DllImport(Sdl)] public static extern int SDL_ShowCursor(int toggle);
        [DllImport(Sdl)] public static extern IntPtr SDL_CreateRGBSurface(uint flags, int w, int h, int bpp, uint r, uint g, uint b, uint a);
        [DllImport(Sdl)] public static extern IntPtr SDL_ConvertSurface(IntPtr src, IntPtr format, uint flags);
        [DllImport(Sdl)] public static extern void SDL_FreeSurface(IntPtr surface);
        [DllImport(Sdl)] public static extern int SDL_FillRect(IntPtr dst, ref SdlRect rect, uint color);
        [DllImport(Sdl)] public static extern int SDL_FillRect(IntPtr dst, IntPtr rect, uint color);
        [DllImport(Sdl)] public static extern int SDL_UpperBlit(IntPtr src, ref SdlRect srcRect, IntPtr dst, ref SdlRect dstRect);
        [DllImport(Sdl)] public static extern int SDL_UpperBlit(IntPtr src, IntPtr srcRect, IntPtr dst, ref SdlRect dstRect);
        [DllImport(Sdl)] public static extern int SDL_SetColorKey(IntPtr surface, uint flag, uint key);
        [DllImport(Sdl)] public static extern uint SDL_MapRGB(IntPtr format, byte r, byte g, byte b);
        [DllImport(Sdl)] public static extern void SDL_GetRGB(uint pixel, IntPtr format, out byte r, out byte g, out byte b);
        [DllImport(Sdl)] public static extern int SDL_LockSurface(IntPtr surface);
        [DllImport(Sdl)] public static extern void SDL_UnlockSurface(IntPtr surface);
        [DllImport(Sdl)] public static extern int SDL_Flip(IntPtr screen);
        [DllImport(Sdl)] public static extern int SDL_PollEvent(IntPtr ev);
        [DllImport(Sdl)] public static extern uint SDL_GetTicks();
        [DllImport(Sdl)] public static extern void SDL_Delay(uint ms);
        [DllImport(Sdl)] public static extern byte SDL_GetMouseState(out int x, out int y);
        [DllImport(Sdl)] public static extern IntPtr SDL_RWFromFile(string file, string mode);

        [DllImport(Image)] public static extern IntPtr IMG_Load(string file);

        [DllImport(Ttf)] public static extern int TTF_Init();
        [DllImport(Ttf)] public static extern IntPtr TTF_OpenFont(string file, int size);
        [DllImport(Ttf)] public static extern void TTF_SetFontStyle(IntPtr font, int style);
        [DllImport(Ttf)] public static extern IntPtr TTF_RenderUTF8_Blended(IntPtr font, string text, uint colour);

        [DllImport(Mixer)] public static extern int Mix_OpenAudio(int frequency, ushort format, int channels, int chunkSize);
        [DllImport(Mixer)] public static extern IntPtr Mix_LoadWAV_RW(IntPtr src, int freeSrc);
        [DllImport(Mixer)] public static extern int Mix_VolumeChunk(IntPtr chunk, int volume);
        [DllImport(Mixer)] public static extern int Mix_PlayChannelTimed(int channel, IntPtr chunk, int loops, int ticks);
        [DllImport(Mixer)] public static extern IntPtr Mix_LoadMUS(string file);
        [DllImport(Mixer)] public static extern void Mix_FreeMusic(IntPtr music);
        [DllImport(Mixer)] public static extern int Mix_PlayMusic(IntPtr music, int loops);
        [DllImport(Mixer)] public static extern int Mix_HaltMusic();
        [DllImport(Mixer)] public static extern int Mix_FadeOutMusic(int ms);
        [DllImport(Mixer)] public static extern int Mix_VolumeMusic(int volume);

        [DllImport(Gfx)] public static extern IntPtr zoomSurface(IntPtr src, double zoomX, double zoomY, int smooth);
        [DllImport(Gfx)] public static extern int rectangleRGBA(IntPtr dst, short x1, short y1, short x2, short y2, byte r, byte g, byte b, byte a);

        static bool audioOpen;

        // The programs write Windows paths; the native libraries want this system's separators.
        public static string FilePath(string path)
        {
            // SDL.NET itself passes file names on unchanged.
            return path.Replace('\\', Path.DirectorySeparatorChar);
        }

        // A handle the library could not make becomes an exception that carries SDL's reason.
        public static IntPtr Check(IntPtr handle, string what)
        {
            // SDL.NET reports such failures with its own SdlException rather than IOException.
            if (handle == IntPtr.Zero)
                throw new IOException(what + ": " + Marshal.PtrToStringAnsi(SDL_GetError()));
            return handle;
        }

        public static void OpenAudio()
        {
            if (audioOpen)
                return;
            SDL_InitSubSystem(INIT_AUDIO);
            if (Mix_OpenAudio(22050, 0x8010, 2, 1024) != 0)
                Check(IntPtr.Zero, "Could not open audio");
            audioOpen = true;
        }
    }
}
