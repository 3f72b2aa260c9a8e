/*
 * Draws a door that slides out of view once opened. Open starts a 50-step countdown, and each Draw
 * shortens it and blits a cropped copy of the image. IsOpen is true only once the count rests at
 * 1.
 */
using SdlDotNet;
using System.Drawing;

namespace Admiral_Overalls
{
    class Door : Sprite
    {
        private int SlideCount;

        public bool IsOpen()
        {
            return SlideCount == 1;
        }

        public Door()
            : base(OBJECT_DOOR, true)
        {
        }

        public void Open()
        {
            // Zero means never opened, and the count stops at 1, so a door starts sliding and
            // plays its sound only once.
            if (SlideCount == 0)
            {
                Game.PlaySound("Open Door");
                SlideCount = 50;
            }
        }

        public override void Draw()
        {
            if (SlideCount > 0)
            {
                if (SlideCount > 1)
                    SlideCount--;

                // Maps the count to a crop offset: 50 gives 26 and shows the full image, 25 gives
                // 13, and 1 gives 0, which shifts the image up 26 pixels.
                int remaining = (int)((float)SlideCount / 50 * 26);

                Surface spr = new Surface(Image);
                spr.Fill(Color.Fuchsia);
                spr.Blit(Image, new Point(0, 0), new Rectangle(0, 26 - remaining, 16, 32));
                spr.TransparentColor = Color.Fuchsia;

                Surface original = Image;
                Image = spr;
                base.Draw();
                Image = original;
                spr.Dispose();
            }
            else
            {
                base.Draw();
            }
        }
    }
}
