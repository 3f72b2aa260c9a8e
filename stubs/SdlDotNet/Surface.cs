/*
 * Stands in for SDL.NET's Surface: an SDL 1.2 surface loaded from a .bmp or .png, made blank, or
 * copied, with the drawing, blitting, colour-key, pixel and scaling calls that the programs make.
 */
using System;
using System.Drawing;
using System.Runtime.InteropServices;

namespace SdlDotNet
{
    public class Surface : IDisposable
    {
        internal IntPtr Handle;
        private readonly bool owned;

        internal Surface(IntPtr handle, bool owned)
        {
            Handle = handle;
            this.owned = owned;
        }

        public Surface(string file)
            : this(Native.Check(Native.IMG_Load(Native.FilePath(file)), "Could not load " + file), true)
        {
        }

        public Surface(int width, int height)
            : this(Native.Check(Native.SDL_CreateRGBSurface(0, width, height, 32, 0xFF0000, 0xFF00, 0xFF, 0), "Could not create a surface"), true)
        {
        }

        public Surface(Surface surface)
            : this(Native.Check(Native.SDL_ConvertSurface(surface.Handle, surface.Info.Format, surface.Info.Flags), "Could not copy a surface"), true)
        {
            GC.KeepAlive(surface);
        }

        ~Surface()
        {
            Free();
        }

        private SdlSurface Info
        {
            get { return (SdlSurface)Marshal.PtrToStructure(Handle, typeof(SdlSurface)); }
        }

        public int Width
        {
            get { return Info.W; }
        }

        public int Height
        {
            get { return Info.H; }
        }

        public Color TransparentColor
        {
            set { Native.SDL_SetColorKey(Handle, Native.SRCCOLORKEY, Map(value)); }
        }

        private uint Map(Color colour)
        {
            return Native.SDL_MapRGB(Info.Format, colour.R, colour.G, colour.B);
        }

        public Surface Convert(Surface requestedSurface, bool hardwareSurface, bool alphaChannel)
        {
            // hardwareSurface and alphaChannel are ignored here, and the copy takes only the
            // requested surface's format; SDL.NET uses them to choose hardware memory and an alpha
            // channel.
            Surface converted = new Surface(Native.Check(Native.SDL_ConvertSurface(Handle, requestedSurface.Info.Format, 0), "Could not convert a surface"), true);
            GC.KeepAlive(this);
            return converted;
        }

        public void Fill(Color colour)
        {
            Native.SDL_FillRect(Handle, IntPtr.Zero, Map(colour));
        }

        public void DrawFilledBox(Rectangle box, Color colour)
        {
            SdlRect rect = new SdlRect(box.X, box.Y, box.Width, box.Height);
            Native.SDL_FillRect(Handle, ref rect, Map(colour));
        }

        public void DrawPixel(int x, int y, Color colour)
        {
            DrawFilledBox(new Rectangle(x, y, 1, 1), colour);
        }

        public void DrawBox(Rectangle box, Color colour)
        {
            Native.rectangleRGBA(Handle, (short)box.Left, (short)box.Top, (short)(box.Right - 1), (short)(box.Bottom - 1), colour.R, colour.G, colour.B, colour.A);
        }

        public void Blit(Surface source)
        {
            Blit(source, Point.Empty);
        }

        public void Blit(Surface source, Point destination)
        {
            SdlRect to = new SdlRect(destination.X, destination.Y, 0, 0);
            Native.SDL_UpperBlit(source.Handle, IntPtr.Zero, Handle, ref to);
            GC.KeepAlive(source);
        }

        public void Blit(Surface source, Point destination, Rectangle sourceRectangle)
        {
            SdlRect from = new SdlRect(sourceRectangle.X, sourceRectangle.Y, sourceRectangle.Width, sourceRectangle.Height);
            SdlRect to = new SdlRect(destination.X, destination.Y, 0, 0);
            Native.SDL_UpperBlit(source.Handle, ref from, Handle, ref to);
            GC.KeepAlive(source);
        }

        public void Lock()
        {
            Native.SDL_LockSurface(Handle);
        }

        public void Unlock()
        {
            Native.SDL_UnlockSurface(Handle);
        }

        // Reads one pixel in the surface's own format; a point off the surface reads as black.
        public Color GetPixel(int x, int y)
        {
            SdlSurface info = Info;
            if (x < 0 || y < 0 || x >= info.W || y >= info.H)
                return Color.FromArgb(255, 0, 0, 0);
            int bytes = Marshal.ReadByte(info.Format, IntPtr.Size + 1);
            IntPtr at = IntPtr.Add(info.Pixels, y * info.Pitch + x * bytes);
            uint pixel = 0;
            for (int i = 0; i < bytes; i++)
                pixel |= (uint)Marshal.ReadByte(at, i) << (8 * i);
            byte r, g, b;
            Native.SDL_GetRGB(pixel, info.Format, out r, out g, out b);
            return Color.FromArgb(255, r, g, b);
        }

        public Surface CreateScaledSurface(float zoom)
        {
            return Zoom(zoom, zoom);
        }

        public Surface Stretch(Size size)
        {
            return Zoom((double)size.Width / Width, (double)size.Height / Height);
        }

        private Surface Zoom(double zoomX, double zoomY)
        {
            Surface zoomed = new Surface(Native.Check(Native.zoomSurface(Handle, zoomX, zoomY, 0), "Could not scale a surface"), true);
            GC.KeepAlive(this);
            return zoomed;
        }

        public void Flip()
        {
            Native.SDL_Flip(Handle);
        }

        public void Dispose()
        {
            Free();
            GC.SuppressFinalize(this);
        }

        private void Free()
        {
            if (owned && Handle != IntPtr.Zero)
                Native.SDL_FreeSurface(Handle);
            Handle = IntPtr.Zero;
        }
    }
}
