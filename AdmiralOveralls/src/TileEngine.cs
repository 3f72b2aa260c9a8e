/*
 * A tile map for the current level built on a 16-pixel grid. LoadTiles reads the tile types once.
 * LoadFromFile reads a .aom map into a grid of references to those shared Tile objects, spawns the
 * player, the enemies and other objects, counts the gems, and starts the level music. Draw renders
 * the tiles around the camera point X,Y, which Game sets each tick. CheckCollision answers point
 * queries in pixel coordinates and treats anything off the map as solid.
 */
using System; 
using System.Collections.Generic;
using System.Drawing;

using System.IO;
using SdlDotNet;

namespace Admiral_Overalls
{
    class TileEngine
    {
        /// <summary>
        /// Tiles keep the order of Tiles.txt, and map files refer to them by this index.
        /// </summary>
        public static List<Tile> Tiles;
        public static Surface Background;
        /// <summary>
        /// X and Y are the camera centre in map pixels, and Draw puts that point at the middle of
        /// the screen.
        /// </summary>
        public static int X;
        public static int Y;
        /// <summary>
        /// A null cell in Map is empty space.
        /// </summary>
        public static Tile[,] Map;
        public static int Width;
        public static int Height;

        public static string FilePath;

        public static void LoadTiles()
        {
            Tiles = new List<Tile>();

            StreamReader file = new StreamReader("Data\\Graphics\\Tiles.txt");
            string line;
            while ((line = file.ReadLine()) != null)
            {
                // Each line holds the solidity digit at column 0, the type digit at column 2, and
                // the image name from column 4.
                byte solid = byte.Parse(line.Substring(0, 1));
                byte type = byte.Parse(line.Substring(2, 1));
                AddTile(line.Substring(4), solid, type);
            }
            file.Close();
        }
        public static void AddTile(string img_name, byte solid, byte type)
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
        }

        public static void Draw()
        {
            if (Background != null)
                Video.Screen.Blit(Background);

            // The pixel offset within the tile under the camera centre. For example, X = 200 gives
            // tileX 12 and xOff 8.
            int xOff = X % 16;
            int yOff = Y % 16;

            // On a 320x240 screen this gives 11 and 8, so the loops cover columns -11..10 and rows
            // -8..8 around the centre tile, enough to fill the screen.
            int tilesHoriz = (Video.Screen.Width / 16) / 2 + 1;
            int tilesVert = (Video.Screen.Height / 16) / 2 + 1;

            int tileX = X / 16;
            int tileY = Y / 16;

            Point drawLoc = new Point();
            for (int y = -tilesVert; y < tilesVert + 1; y++)
                for (int x = -tilesHoriz; x < tilesHoriz; x++)
                {
                    int seekX = tileX + x;
                    int seekY = tileY + y;
                    if (seekX >= 0 && seekX < Width && seekY >= 0 && seekY < Height && Map[seekX, seekY] != null)
                    {
                        // The centre tile is shifted left by xOff. With X = 200, tile 12 (pixels
                        // 192-207) is drawn at 152, so map pixel 200 lands on screen pixel 160.
                        drawLoc.X = Video.Screen.Width / 2 + x * 16 - xOff;
                        drawLoc.Y = Video.Screen.Height / 2 + y * 16 - yOff;
                        Video.Screen.Blit(Map[seekX, seekY].Image, drawLoc);
                    }
                }
        }

        public static bool CheckCollision(float x, float y)
        {
            return CheckCollision(x, y, false);
        }
        // topSolid: platforms that are solid only from above count too, at their top edge
        public static bool CheckCollision(float x, float y, bool topSolid)
        {
            // Negative coordinates are caught before division, because casting a value like
            // -0.5/16 to int truncates to 0 and would wrongly land in tile 0.
            if (x < 0 || y < 0)
                return true;
            int tileX = (int)(x / 16);
            int tileY = (int)(y / 16);
            if (tileX < 0 || tileX >= Width || tileY < 0 ||
                    tileY >= Height)
                return true;
            else
                if (Map[tileX, tileY] == null)
                    return false;
                else
                    if (!topSolid)
                        return (Map[tileX, tileY].Solid == Tile.TILE_SOLID);
                    else
                        if (Map[tileX, tileY].Solid == Tile.TILE_TOPSOLID)
                        {
                            // A top-solid tile counts only in the top 3 pixels of its row. In row
                            // 2 (y 32-47), y = 34 gives 18 % 16 = 2, a hit, while y = 36 gives 4,
                            // a miss. In row 0, y - 16 is negative, so every y counts.
                            if ((int)(y - 16) % 16 <= 2)
                                return true;
                            else
                                return false;
                        }
                        else
                            return (Map[tileX, tileY].Solid > Tile.TILE_NONDENSE);
        }

        public static void LoadFromFile(string fn)
        {
            FilePath = fn;
            // The map file holds the background image name as a string, then the Int32 width and
            // height, then width*height Int32 tile indices with rows outermost. After that come an
            // Int32 sprite count, a record for each sprite (a byte ID and float X and Y), and
            // optionally the music file name as a trailing string.
            BinaryReader map =
                new BinaryReader(new FileStream("Data\\Maps\\" +
                    fn + ".aom", FileMode.Open));
            Background =
                new Surface("Data\\Graphics\\" + map.ReadString());

            Width = map.ReadInt32();
            Height = map.ReadInt32();
            ClearAndCreate(Width, Height);

            // Sprites from the previous level are killed before the new ones are created.
            SpriteManager.Clear();

            for (int y = 0; y < Height; y++)
                for (int x = 0; x < Width; x++)
                {
                    int tileIndex = map.ReadInt32();
                    // Indices out of range, such as -1, leave the cell empty.
                    if (tileIndex >= 0 && tileIndex < Tiles.Count)
                        Map[x, y] = Tiles[tileIndex];
                }

            int count = map.ReadInt32();

            for (int i = 0; i < count; i++)
            {
                // Sprite records are read only while at least two bytes remain, so a count higher
                // than the records actually stored stops at the end of the data.
                if (map.BaseStream.Position <
                        map.BaseStream.Length - 1)
                {
                    byte ID = map.ReadByte();
                    // Positions snap down to the 16-pixel grid. For example, 37.5 becomes tile 2,
                    // placed at 32.
                    int x = (int)(map.ReadSingle() / 16);
                    int y = (int)(map.ReadSingle() / 16);
                    // A temporary Sprite is built from the ID. Its Name selects the variant below,
                    // and it is killed once the real object replaces it.
                    Sprite spr = new Sprite(ID, false);
                    spr.X = x * 16;
                    spr.Y = y * 16;
                    if (spr.ID == Sprite.SPRITE_PLAYER)
                    {
                        // The existing Player is kept across levels unless there is none or it is
                        // dead, and only its position is moved.
                        if (Game.MainChar == null || Game.MainChar.Dead)
                            Game.MainChar = new Player();
                        Game.MainChar.X = spr.X;
                        Game.MainChar.Y = spr.Y;
                        spr.Kill();
                    }
                    else if (spr.ID == Sprite.ENEMY_BOUNDER)
                    {
                        BounderType type;
                        // Any Bounder name other than Green or Blue gives a Red bounder.
                        if (spr.Name == "Green Bounder")
                            type = BounderType.Green;
                        else if (spr.Name == "Blue Bounder")
                            type = BounderType.Blue;
                        else
                            type = BounderType.Red;
                        Enemy_Bounder enemy = new Enemy_Bounder(type);
                        enemy.X = spr.X;
                        enemy.Y = spr.Y;
                        spr.Kill();
                    }
                    else if (spr.ID == Sprite.ENEMY_ROLLER)
                    {
                        RollerType type;
                        // Any Roller name other than "Yellow Roller" gives a Blue roller.
                        if (spr.Name == "Yellow Roller")
                            type = RollerType.Yellow;
                        else
                            type = RollerType.Blue;
                        Enemy_Roller enemy = new Enemy_Roller(type);
                        enemy.X = spr.X;
                        enemy.Y = spr.Y;
                        spr.Kill();
                    }
                    else if (spr.ID == Sprite.ENEMY_GHOST)
                    {
                        Enemy_Ghost enemy = new Enemy_Ghost();
                        enemy.X = spr.X;
                        enemy.Y = spr.Y;
                        spr.Kill();
                    }
                    else if (spr.ID == Sprite.ENEMY_BAT)
                    {
                        BatType type;
                        if (spr.Name == "Bat")
                            type = BatType.Normal;
                        else
                            type = BatType.Mad;
                        Enemy_Bat enemy = new Enemy_Bat(type);
                        enemy.X = spr.X;
                        enemy.Y = spr.Y;
                        spr.Kill();
                    }
                    else if (spr.ID == Sprite.ENEMY_CROCMAN)
                    {
                        Enemy_CrocMan enemy = new Enemy_CrocMan();
                        enemy.X = spr.X;
                        enemy.Y = spr.Y;
                        spr.Kill();
                    }
                    else if (spr.ID == Sprite.ENEMY_BOXMAN)
                    {
                        Enemy_BoxMan enemy = new Enemy_BoxMan();
                        enemy.X = spr.X;
                        enemy.Y = spr.Y;
                        spr.Kill();
                    }
                    else if (spr.ID == Sprite.ENEMY_PINATA)
                    {
                        Enemy_Pinata enemy = new Enemy_Pinata();
                        enemy.X = spr.X;
                        enemy.Y = spr.Y;
                        spr.Kill();
                    }
                    else if (spr.ID == Sprite.ENEMY_ALIEN)
                    {
                        Enemy_Alien enemy = new Enemy_Alien();
                        enemy.X = spr.X;
                        enemy.Y = spr.Y;
                        spr.Kill();
                    }
                    else
                    {
                        // Doors are rebuilt as Door objects. Every other ID keeps the temporary
                        // sprite itself as the object.
                        if (spr.ID == Sprite.OBJECT_DOOR)
                        {
                            Door door = new Door();
                            door.X = spr.X;
                            door.Y = spr.Y;
                            door.Name = spr.Name;
                            door.Image = spr.Image;
                            door.ID = spr.ID;
                            spr.Kill();
                        }
                        // Gems stay plain sprites and are counted into GemsLeft. This loader never
                        // resets GemsLeft; ClearLevel does.
                        if (spr.ID == Sprite.SPRITE_GEM)
                            Game.GemsLeft++;
                    }
                }
            }
            // Music is loaded only if more than one byte is left after the sprite records. The
            // current track is stopped and disposed before the new one loads.
            if (map.BaseStream.Length - map.BaseStream.Position > 1)
            {
                if (Game.BgMusic != null)
                {
                    Music.Stop();
                    Game.BgMusic.Dispose();
                    Game.BgMusic = null;
                }
                string s = map.ReadString();
                try
                {
                    Game.BgMusic = new Music("Data\\Sounds\\" + s);
                    Game.BgMusic.Play(100);
                    // The music volume is lowered by 85 from its current value. SDL_mixer's
                    // maximum is 128, so from full volume this leaves 43.
                    Music.Volume -= 85;
                }
                catch (Exception)
                {
                    // If the music cannot be loaded, the level still runs, without music.
                    Console.WriteLine("Couldn't load/find music for this level.");
                }
            }
            map.Close();
        }
    }
}
