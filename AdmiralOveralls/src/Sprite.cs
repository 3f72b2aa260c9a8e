/*
 * Base for every on-screen object. A sprite copies its image, name, ID and frame layout from a
 * definition held by SpriteManager and registers itself there. It is drawn relative to the
 * manager's camera position and ages by one on each Update, which also runs timed behaviour chosen
 * by name. Kill unregisters it and sets Dead, and DrawWhiteSprite paints the current frame as a
 * white silhouette.
 */
using System;
using SdlDotNet;
using System.Drawing;

namespace Admiral_Overalls
{
    class Sprite
    {
        /// <summary>
        /// Type IDs stored in ID and passed to the constructor when useID is true.
        /// </summary>
        public const byte SPRITE_PLAYER = 1;
        public const byte SPRITE_FRUIT = 2;
        public const byte SPRITE_TOMATO = 3;
        public const byte ENEMY_BOUNDER = 4;
        public const byte OBJECT_DOOR = 5;
        public const byte ITEM_KEY = 6;
        public const byte SPRITE_ONEUP = 7;
        public const byte SPRITE_GEM = 8;
        public const byte OBJECT_EXIT = 9;
        public const byte ENEMY_ROLLER = 10;
        public const byte ENEMY_BAT = 11;
        public const byte ENEMY_GHOST = 12;
        public const byte ENEMY_CROCMAN = 13;
        public const byte ENEMY_BOXMAN = 14;
        public const byte ENEMY_PINATA = 15;
        public const byte ENEMY_ALIEN = 16;
        public const byte ENEMY_SPIKES = 17;

        public string Name;
        public Boolean DoCollisions;
        public float X;
        public float Y;
        /// <summary>
        /// Read by Enemy to step back from a closed door.
        /// </summary>
        public float lastX;
        public float lastY;

        public Surface Image;
        public Rectangle BoundingBox;
        public byte ID;
        public bool Dead;
        public int AliveTime;

        public int FrameWidth;
        public int FrameHeight;
        public int NumFrames;
        public int Frame;
        public int NumRows;
        public int Row;


        #region Constructors, Updates and Rendering

        /// <summary>
        /// useID picks lookup by ID instead of list index; if no definition is found, nothing is
        /// copied and nothing is registered.
        /// </summary>
        public Sprite(int index,bool useID)
        {
            AliveTime = 0;
            DoCollisions = true;

            Sprite Def;

            if (!useID) Def = SpriteManager.GetDefByIndex(index);
            else Def = SpriteManager.GetDefByID((byte)index);

            if(Def != null)
            {
                Image = Def.Image;
                Name = Def.Name;
                X = Y = 0;
                Frame = 0;
                Row = 0;
                ID = Def.ID;
                FrameWidth = Def.FrameWidth;
                FrameHeight = Def.FrameHeight;
                NumFrames = Def.NumFrames;
                NumRows = Def.NumRows;

                SpriteManager.AddSprite(this);
            }
        }


        public virtual void Draw()
        {
            Point loc = new Point();
            // Converts world to screen with the camera centred: on a 320-wide screen, X 500 with
            // camera X 450 gives 50 + 160 = 210.
            loc.X = (int)(X - SpriteManager.X) +  Video.Screen.Width / 2;
            loc.Y = (int)(Y - SpriteManager.Y) + Video.Screen.Height / 2;

            // Skips the blit when the sprite is wholly off screen, measured with the full image
            // size.
            if (loc.X < -Image.Width || loc.X > Video.Screen.Width || loc.Y < -Image.Height || loc.Y > Video.Screen.Height) return;

            if (NumFrames > 1 || NumRows > 1)
            {
                // Frame picks the column and Row picks the row of the sheet.
                Rectangle source = new Rectangle(Frame * FrameWidth, Row * FrameHeight, FrameWidth, FrameHeight);
                Video.Screen.Blit(Image, loc, source);
            }
            else
            {
                Video.Screen.Blit(Image, loc);
            }
        }

        public virtual void Update()
        {
            AliveTime++;

            // Needs at least one character after the Death prefix; such sprites are removed after
            // 40 updates.
            if (Name.Length > 5 && Name.Substring(0, 5) == "Death" && AliveTime > 40)
            {
                Kill();
            }

            if (Name == "Tomato Splat")
            {
                // Frame rises at updates 6, 12, 18 and 24, then reaches 5 on update 30, the same
                // update that kills the sprite.
                if (AliveTime % 6 == 0)
                {
                    Frame++;
                }

                if (AliveTime >= 30)
                    Kill();
            }

            if(Name.Length > 3 && Name.Substring(0, 3) == "Gem")
            {
                // With collisions off, the gem rises one unit per update. AliveTime counts from
                // construction, so the 60-update limit is not measured from when collisions
                // stopped.
                if (!DoCollisions)
                {
                    Y -= 1f;

                    if (AliveTime > 60)
                    {
                        Kill();
                    }
                }
                else
                {
                    // Otherwise cycles frames 0, 1, 2, one step every 10 updates.
                    if (AliveTime % 10 == 0)
                    {
                        Frame++;
                    }
                    if (Frame > 2)
                        Frame = 0;
                }
            }


        }

        public virtual void OnCollision(Sprite Hit)
        {

        }

        public virtual void Kill()
        {
            SpriteManager.RemoveSprite(this);
            Dead = true;
        }

        public void DrawWhiteSprite()
        {
            Surface spr = new Surface(FrameWidth, FrameHeight);
            spr.Fill(System.Drawing.Color.Fuchsia);
            spr.TransparentColor = System.Drawing.Color.Fuchsia;

            // Locking is needed for per-pixel reads; every pixel that is not fuchsia becomes
            // white.
            Image.Lock();

            // These loop variables hide the X and Y fields only inside the loops; the position
            // computed below uses the fields.
            for (int Y = FrameHeight * Row; Y < FrameHeight * Row + FrameHeight; Y++)
            {
                for (int X = FrameWidth * Frame; X < FrameWidth * Frame + FrameWidth; X++)
                {
                    if (Image.GetPixel(X, Y) != Color.FromArgb(255, 255, 0, 255))
                        spr.DrawPixel(X - (FrameWidth * Frame), Y - (FrameHeight * Row), System.Drawing.Color.White);
                }
            }

            Image.Unlock();
            Point loc = new Point();
            loc.X = (int)(X - SpriteManager.X) + Video.Screen.Width / 2;
            loc.Y = (int)(Y - SpriteManager.Y) + Video.Screen.Height / 2;
            Video.Screen.Blit(spr, loc);
            spr.Dispose();
        }

        #endregion
    }
}
