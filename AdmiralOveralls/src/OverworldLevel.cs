/*
 * Holds one overworld map node; Complete swaps its image for the finished-level graphic, keyed on
 * fuchsia, and marks it completed.
 */
using System;
using SdlDotNet;
using System.Drawing;

namespace Admiral_Overalls
{
    public class OverworldLevel
    {
        public Point Location;
        public Surface Image;
        public String MapName;
        public Boolean Completed;

        public void Complete()
        {
            Image = new Surface("Data\\Graphics\\Lvl_Done.bmp");
            Image.TransparentColor = Color.Fuchsia;
            Completed = true;
        }
    }
}
