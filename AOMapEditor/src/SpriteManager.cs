/*
 * Keeps a static registry of sprite images keyed by name and a list of live sprites. Update
 * advances and then draws each sprite in insertion order, so later sprites appear on top. X and Y
 * hold the camera position that Game copies in every tick.
 */
using System.Collections.Generic;
using System;
using System.Windows.Forms;
using System.Drawing;
using SdlDotNet;

namespace AO_Map_Editor
{
    class SpriteManager
    {
        public static int Count { get { return SpriteList.Count; } }
        static private List<Sprite> SpriteList;
        public static Dictionary<string, Surface> ImageList;

        static public int X;
        static public int Y;

        static SpriteManager() //initialize
        {
            SpriteList = new List<Sprite>();
            ImageList = new Dictionary<string, Surface>();
            X = Y = 0;
        }

        static public bool AddImage(string name, string filename, bool alpha)
        {
            Surface surf = Game.LoadBitmap(filename);
            if (surf == null) return false;
            // Converted to the screen format with Fuchsia as the transparent colour, replacing any
            // image already stored under the same name.
            surf = surf.Convert(SdlDotNet.Video.Screen, true, false);
            surf.TransparentColor = Color.Fuchsia;
            ImageList[name] = surf;
            return true;
        }

        static public void AddSprite(Sprite sprite)
        {
            lock (SpriteList)
                SpriteList.Add(sprite);
        }

        static public void RemoveSprite(Sprite sprite)
        {
            lock (SpriteList)
                SpriteList.Remove(sprite);
        }

        static public void Update()
        {
            // The form's thread adds and removes sprites while this one draws them.
            lock (SpriteList)
                foreach (Sprite sprite in SpriteList)
                {
                    sprite.Update();
                    sprite.Draw();
                }
        }

        static public void Clear()
        {
            // Empties only the live list; loaded images stay.
            lock (SpriteList)
                SpriteList.Clear();
        }
    }
}
