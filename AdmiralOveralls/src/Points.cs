/*
 * Draws floating score text. Each instance renders the number in a colour and a darker shade,
 * alternates between the two, drifts upward and removes itself after 120 ticks. Generate stacks
 * five instances into an outlined label.
 */
using SdlDotNet;
using System.Drawing;

namespace Admiral_Overalls
{
    class Points : Sprite
    {
        long Lifetime;
        Surface frame1;
        Surface frame2;

        public Points(int points, Color colour):base(0,false)
        {
            Lifetime = Game.TickCount;
            ID = 0;
            NumRows = NumFrames = 1;
            Row = Frame = 0;
            Game.gameFont.Bold = true;
            frame1 = Game.gameFont.Render(points.ToString(), colour);
            // The darker shade is each channel times 0.75, truncated: (200, 100, 40) becomes (150,
            // 75, 30).
            frame2 = Game.gameFont.Render(points.ToString(), Color.FromArgb((int)(colour.R * 0.75f), (int)(colour.G * 0.75f), (int)(colour.B * 0.75f)));
            FrameWidth = frame1.Width;
            FrameHeight = frame1.Height;
            Game.gameFont.Bold = false;
        }

        public override void Update()
        {
            // Swaps shade every 8 ticks, giving a 16-tick flash cycle.
            if (Game.TickCount / 8 % 2 == 0)
                Image = frame1;
            else
                Image = frame2;

            Y -= 0.7f;

            if (Game.TickCount - Lifetime > 120)
            {
                Kill();
            }
        }

        public static void Generate(float x, float y, int pts, Color colour)
        {
            // Four black copies, offset one pixel left, right, up and down, form an outline; the
            // coloured copy is created last.
            Points s = new Points(pts, Color.Black);
            s.X = x + 1;
            s.Y = y;

            s = new Points(pts, Color.Black);
            s.X = x - 1;
            s.Y = y;

            s = new Points(pts, Color.Black);
            s.X = x;
            s.Y = y + 1;

            s = new Points(pts, Color.Black);
            s.X = x;
            s.Y = y - 1;

            s = new Points(pts, colour);
            s.X = x;
            s.Y = y;
        }
    }
}
