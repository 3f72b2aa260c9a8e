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
            : base(5, true)
        {
        }

        public void Open()
        {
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

                int W1 = (int)((float)SlideCount / 50 * 26);

                Surface spr = new Surface(Image);
                spr.Fill(Color.Fuchsia);
                spr.Blit(Image, new Point(0, 0), new Rectangle(0, 26 - W1, 16, 32));
                spr.TransparentColor = Color.Fuchsia;

                Surface b = Image;
                Image = spr;
                base.Draw();
                Image = b;
                spr.Dispose();
            }
            else
            {
                base.Draw();
            }
        }
    }
}
