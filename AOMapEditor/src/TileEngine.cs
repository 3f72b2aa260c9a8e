/*
 * Holds the map state that the editor shares, all in static fields: the tile palette from
 * Tiles.txt, a Width by Height grid of references into that palette, the background and music
 * names, and a camera position in pixels that Game copies in each tick. ClearAndCreate must run
 * before Draw or any editing, and it also resets Game.SpriteMap to an empty grid of the same size.
 */
using System.Collections.Generic;
using System;
using System.IO;
using System.Windows.Forms;
using System.Drawing;
using SdlDotNet;

namespace AO_Map_Editor
{
    class TileEngine
    {
        // the game's tiles
        public static List<Tile> Tiles;

        // the background image
        public static Surface Background;

        public static int X;
        public static int Y;

        /// <summary>
        /// Cells hold references to entries of Tiles, or null for empty; saving depends on this
        /// through Tiles.IndexOf.
        /// </summary>
        public static Tile[,] Map;
        public static int Width, Height;

        public static string BGName;
        public static string MusicFile;

        public static void LoadTiles()
        {
            Tiles = new List<Tile>();
            Environment.CurrentDirectory = Form1.MyDir;
            using (StreamReader sr = new StreamReader(@"Data\Graphics\Tiles.txt"))
            {
                string data;
                while ((data = sr.ReadLine()) != null)
                {
                    // The first four characters of each line are skipped; line order fixes tile
                    // indices, and the palette list in Form1 is built in the same order.
                    data = data.Substring(4); //  basics: bmp = @"0003x1.bmp"
                    AddTile(data, true, 0);
                }
            }
        }

        public static void AddTile(string img_name, bool solid, byte type)
        {
            Tile tile = new Tile();
            tile.Image = Game.LoadBitmap(img_name);
            tile.Image.TransparentColor = Color.Fuchsia;
            tile.Solid = solid;
            tile.Type = type;
            Tiles.Add(tile);
        }

        public static void ClearAndCreate(int w, int h)
        {
            Map = new Tile[w, h];
            for (int y = 0; y < h; y++)
                for (int x = 0; x < w; x++)
                    Map[x, y] = null;
            Width = w;
            Height = h;
            Game.SpriteMap = new Sprite[w, h];
        }

        public static void Draw()
        {
            if (Background != null)
            {
                // A 320-wide picture is stretched to the window and stored back, so this happens
                // once per background.
                if (Background.Width == 320)
                    Background = Background.Stretch(new Size(SdlDotNet.Video.Screen.Width, SdlDotNet.Video.Screen.Height));
                SdlDotNet.Video.Screen.Blit(Background);
            }

            int drawX = X % 16;
            int drawY = Y % 16;
            // Cells drawn on each side of the centre; at 640x480, k runs from -21 to 20 and i from
            // -16 to 16.
            int tilesHoriz = SdlDotNet.Video.Screen.Width / 16 / 2 + 1;
            int tilesVert = SdlDotNet.Video.Screen.Height / 16 / 2 + 1;

            // world coords for the tile
            int tileX = X / 16;
            int tileY = Y / 16;
            Point p = new Point();

            for (int i = -tilesVert; i < tilesVert + 1; i++)
                for (int k = -tilesHoriz; k < tilesHoriz; k++)
                {
                    int seekX = tileX + k;
                    int seekY = tileY + i;
                    if (seekX < 0 || seekX >= Width || seekY < 0 || seekY >= Height)
                    {
                        // Cells outside the map are filled black. Cell (tileX, tileY) lands at the
                        // screen centre, shifted back by the offset within the cell; for example,
                        // X=40 puts cell 2 at 320-8=312.
                        p.X = SdlDotNet.Video.Screen.Width / 2 + k * 16 - drawX;
                        p.Y = SdlDotNet.Video.Screen.Height / 2 + i * 16 - drawY;
                        SdlDotNet.Video.Screen.DrawFilledBox(
                            new Rectangle(p, new Size(16,16)), Color.Black);
                    }
                    else
                        if(Map[seekX,seekY] != null)
                        {
                            p.X = SdlDotNet.Video.Screen.Width / 2 + k * 16 - drawX;
                            p.Y = SdlDotNet.Video.Screen.Height / 2 + i * 16 - drawY;
                            SdlDotNet.Video.Screen.Blit(Map[seekX,seekY].Image, p);
                        }
                }
        }

        // return if collision occurs or map boundary hit
        public static bool CheckCollision(int x, int y)
        {
            // Pixels map to 16-pixel cells; any point past the map edge counts as a collision, and
            // an empty cell never does.
            int wx = x / 16;
            int wy = y / 16;
            if (x < 0 || wx >= Width || y < 0 || wy >= Height)
                return true;
            if (Map[wx, wy] == null)
                return false;
            return Map[wx, wy].Solid;
        }
    }
}
