/*
 * Loads a named surface from SpriteManager.ImageList, takes its frame size from Game.Sizes at the
 * name's position among the list's keys, and registers the sprite with SpriteManager. Draw places
 * the sprite relative to SpriteManager.X/Y at the screen centre and blits one frame cell or the
 * whole image. Update refreshes BoundingBox.
 */
using System;
using System.Drawing;

namespace AO_Map_Editor
{
    public class Sprite
    {
        public float X;
        public float Y;
        public SdlDotNet.Surface Image;
        public Rectangle BoundingBox;
        
        public byte Index;

        public int FrameWidth;
        public int FrameHeight;

        public int NumFrames;
        public int Frame;
        public int NumRows;
        public int Row;

        /// <summary>
        /// Constructor for the Sprite class
        /// </summary>
        public Sprite(string img_name)
        {
            // An unknown name returns here, so Image stays null and the sprite is never
            // registered.
            if (!SpriteManager.ImageList.ContainsKey(img_name))
                return;

            this.Image = SpriteManager.ImageList[img_name];
            this.X = 0;
            this.Y = 0;
            
            // counter ends as the index of img_name in ImageList.Keys, so Game.Sizes must follow
            // the same order: the third key uses Game.Sizes[2].
            int counter = 0;
            foreach (string name in SpriteManager.ImageList.Keys)
            {
                if (name == img_name)
                {
                    this.FrameWidth = Game.Sizes[counter].Width;
                    this.FrameHeight = Game.Sizes[counter].Height;
                    break;
                }
                counter++;
            }

            this.NumFrames = 1;
            this.Frame = 0;

            SpriteManager.AddSprite(this);
        }

        /// <summary>
        /// Draws the image to the screen.
        /// </summary>
        public void Draw()
        {
            Point drawingPoint = new Point();
            // World X 150 with SpriteManager.X 100 on a 640-wide screen gives 50 + 320 = 370.
            drawingPoint.X = (int)(this.X - SpriteManager.X) + (SdlDotNet.Video.Screen.Width / 2);
            drawingPoint.Y = (int)(this.Y - SpriteManager.Y) + (SdlDotNet.Video.Screen.Height / 2);

            // Skips drawing when the image lies wholly left of or above the screen, or starts past
            // its right or bottom edge.
            if (drawingPoint.X < -this.Image.Width || drawingPoint.X > SdlDotNet.Video.Screen.Width || drawingPoint.Y < -this.Image.Height ||
                drawingPoint.Y > SdlDotNet.Video.Screen.Height)
                return;

            if (NumFrames > 1)
            {
                // Frame picks the column and Row the row: Frame 2, Row 1 with 32x32 frames reads
                // from (64, 32).
                Rectangle sourceRectangle = new Rectangle(this.Frame * this.FrameWidth, this.Row * this.FrameHeight,
                    this.FrameWidth, this.FrameHeight);

                SdlDotNet.Video.Screen.Blit(this.Image, drawingPoint, sourceRectangle);
            }
            else
            {
                SdlDotNet.Video.Screen.Blit(this.Image, drawingPoint);
            }
        }

        /// <summary>
        /// Virtual method for update code
        /// </summary>
        public virtual void Update()
        {
            // The box is in world coordinates and uses the full image size, not the frame size.
            if (this.Image != null)
                this.BoundingBox = new Rectangle((int)this.X, (int)this.Y, this.Image.Width, this.Image.Height);
        }

        public virtual void OnCollision(Sprite Hit)
        {
        }
    }
}
