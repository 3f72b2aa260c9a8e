/*
 * Owns the SDL window and the editing loop. The constructor opens a 640x480 window, loads the
 * tiles, a 50x50 empty map and a default background, reads sprite images and sizes from
 * Sprites.txt, hooks the input and tick events, then blocks in the SDL event loop. Each tick polls
 * the mouse, syncs the camera, redraws, scrolls on the arrow keys and outlines the drag rectangle.
 * Mouse down starts that rectangle in map cells, and mouse up paints or erases every cell in it
 * according to Mode.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System;
using System.IO;
using System.Windows.Forms;
using System.Drawing;
using SdlDotNet;

namespace AO_Map_Editor
{
    public class Game
    {
        private Surface screen;
        private int X, Y;
        private bool MouseDown;
        private bool SecondaryMouseDown;
        public static bool[] Keys = new bool[512];
        public static long TickCount = 0;
        public static Form1 Form;
        public static int CurrentTile;
        /// <summary>
        /// 0 means tiles and 1 means entities; 255 matches neither, so the first palette switch
        /// always loads.
        /// </summary>
        public static byte Mode = 255;
        public static List<Size> Sizes = new List<Size>();

        public static Sprite[,] SpriteMap;

        public Game()
        {
            screen = SdlDotNet.Video.SetVideoModeWindow(640, 480,
                SdlDotNet.Video.BestBitsPerPixel(640,480, false));
            if (screen == null) // error
            {
                Console.WriteLine("Error: SDL.NET could not be initialized.");
                return;
            }

            SdlDotNet.Video.WindowCaption = "AO Map Editor";
            // Tile and sprite images are converted to the screen format, so loading must follow
            // SetVideoModeWindow.
            TileEngine.LoadTiles();

            TileEngine.ClearAndCreate(50, 50);
            TileEngine.Background = LoadBitmap("Cloud BG");
            TileEngine.BGName = "Cloud BG.bmp";

            SdlDotNet.Events.KeyboardDown += new KeyboardEventHandler(OnKeyboardDown);
            SdlDotNet.Events.KeyboardUp += new KeyboardEventHandler(OnKeyboardUp);
            SdlDotNet.Events.Tick += new TickEventHandler(OnTick);
            SdlDotNet.Events.MouseButtonDown += new MouseButtonEventHandler(OnMouseDown);
            SdlDotNet.Events.MouseButtonUp += new MouseButtonEventHandler(OnMouseUp);
            SdlDotNet.Events.TargetFps = 120;

            Environment.CurrentDirectory = Form1.MyDir;
            using (StreamReader sr = new StreamReader(@"Data\Graphics\Sprites.txt"))
            {
                string data;
                while ((data = sr.ReadLine()) != null)
                {
                    Size s = new Size();
                    // Characters 3-4 and 6-7 are parsed as the two-digit width and height; non-digits
                    // there make int.Parse throw.
                    s.Width = int.Parse(data.Substring(3,2));
                    s.Height = int.Parse(data.Substring(6,2));
                    Sizes.Add(s);
                
                    data = data.Substring(9); // "00 00 0000x0
                    SpriteManager.AddImage(data, data, true);
                }
            }
            // Blocks this thread, dispatching events until SDL quits.
            SdlDotNet.Events.Run();
        }

        void OnMouseDown(object sender, MouseButtonEventArgs e)
        {
            if (e.Button == MouseButton.PrimaryButton)
                MouseDown = true;
            if (e.Button == MouseButton.SecondaryButton)
                SecondaryMouseDown = true;

            // Mouse pixels become map cells relative to the camera cell, minus half the screen in
            // cells; at 640 wide with camera X at 0, a mouse at x=328 gives 0+20-20, which is cell
            // 0.
            int x = TileEngine.X / 16 + Mouse.MousePosition.X / 16 - Video.Screen.Width / 32;

            int y = TileEngine.Y / 16 + Mouse.MousePosition.Y / 16 - Video.Screen.Height / 32;
            
            fillRect = new Rectangle(x, y, 1, 1);
        }

        void OnMouseUp(object sender, MouseButtonEventArgs e)
        {
            int x, y;

            // Bounds are inclusive, so Width and Height count the cells beyond the first; cells
            // off the map are skipped.
            for (x = fillRect.X; x <= fillRect.X + fillRect.Width; x++)
                for (y = fillRect.Y; y <= fillRect.Y + fillRect.Height; y++)
                {
                    if (x < 0 || y < 0 || x >= TileEngine.Width || y >= TileEngine.Height)
                        continue;

                    if (Mode == 0) // tiles
                    {
                        // The flags still hold the last tick's poll, so they show which button was
                        // held during the drag; the secondary button erases.
                        if (MouseDown)
                            TileEngine.Map[x, y] = TileEngine.Tiles[CurrentTile];
                        if (SecondaryMouseDown)
                            TileEngine.Map[x, y] = null;
                    }
                    else // sprites
                    {
                        if (MouseDown)
                        {
                            if (SpriteMap[x, y] != null) // no two sprites in same spot
                                continue;
                            // The sprite is named by the selected list item's text and keeps that
                            // index as a byte for saving; its position is in pixels.
                            SpriteMap[x, y] = new Sprite(Form.LV.Items[CurrentTile].Text);
                            SpriteMap[x, y].X = x * 16;
                            SpriteMap[x, y].Y = y * 16;
                            SpriteMap[x, y].Index = (byte)CurrentTile;
                            SpriteMap[x, y].FrameWidth = 16;
                            SpriteMap[x, y].FrameHeight = 16;
                            SpriteMap[x, y].NumFrames = 2;
                        }
                        if (SecondaryMouseDown)
                        {
                            if (SpriteMap[x, y] != null)
                                SpriteManager.RemoveSprite(SpriteMap[x, y]);
                            SpriteMap[x, y] = null;
                        }
                    }
                }

            MouseDown = false;
            SecondaryMouseDown = false;
        }
        
        public static Surface LoadBitmap(string fn)
        {
            try
            {
                // Names come without an extension and resolve under Data\Graphics in the current
                // directory; any load failure shows a message and ends the process.
                Surface st = new Surface(@"Data\Graphics\" + fn + ".bmp");
                st = st.Convert(SdlDotNet.Video.Screen, true, false);
                return st;
            }
            catch (Exception)
            {
                MessageBox.Show("Could not find \"" + fn + "\"");
                Form.Close();
                Environment.Exit(1);
                return null;
            }
        }

        public void OnKeyboardDown(object Sender, KeyboardEventArgs Ev)
        {
            // Key codes index the table of pressed keys; SDL 1.2's codes stay below 512.
            Keys[(int)Ev.Key] = true;

            if (Ev.Key == Key.Escape)
            {
                Form.Close();
                Environment.Exit(1);
            }
        }

        public void OnKeyboardUp(object Sender, KeyboardEventArgs Ev)
        {
            Keys[(int)Ev.Key] = false;
        }

        public static bool CheckKey(SdlDotNet.Key key)
        {
            return Keys[(int)key];
        }

        public void OnTick(object Sender, TickEventArgs Ev)
        {
            // Button state is polled each tick, and OnMouseUp reads these values.
            MouseDown = Mouse.IsButtonPressed(MouseButton.PrimaryButton);
            SecondaryMouseDown = Mouse.IsButtonPressed(MouseButton.SecondaryButton);
            TickCount++;
            TileEngine.X = X;
            TileEngine.Y = Y;

            SpriteManager.X = TileEngine.X;
            SpriteManager.Y = TileEngine.Y;
          
            screen.Fill(Color.Black);
            TileEngine.Draw();
            SpriteManager.Update();

           // Scrolling happens after drawing, so a move shows on the next tick; each held arrow
           // moves 16 pixels, one cell, per tick.
           if (CheckKey(Key.RightArrow))
               X += 16;
            if (CheckKey(Key.LeftArrow))
                X -= 16;
            if (CheckKey(Key.DownArrow))
                Y += 16;
            if (CheckKey(Key.UpArrow))
                Y -= 16;

           int x = TileEngine.X / 16 + Mouse.MousePosition.X / 16 - Video.Screen.Width / 32;

           int y = TileEngine.Y / 16 + Mouse.MousePosition.Y / 16 - Video.Screen.Height / 32;
           SdlDotNet.Video.WindowCaption = "X: " + x + "    Y: " + y;

           if (MouseDown || SecondaryMouseDown)
           {
               // Size is the cell distance from the start corner, clamped at zero, so dragging up
               // or left selects only the start column or row.
               fillRect.Width = x - fillRect.X; fillRect.Height = y - fillRect.Y;
               fillRect.Width = Math.Max(0, fillRect.Width);
               fillRect.Height = Math.Max(0, fillRect.Height);

               // The outline is converted back to screen pixels with the same centring as
               // TileEngine.Draw; the extra 16 includes the last cell.
               Rectangle rect = new Rectangle(
                   fillRect.X * 16 + Video.Screen.Width / 2 - TileEngine.X, 
                   fillRect.Y * 16 + Video.Screen.Height / 2 - TileEngine.Y, 
                   fillRect.Width * 16 + 16, fillRect.Height * 16 + 16);
               screen.DrawBox(rect, Color.Yellow);
               rect.Inflate(-1, -1);
               screen.DrawBox(rect, Color.Olive);
           }
            
            screen.Flip();
        }

        /// <summary>
        /// Drag selection in map cells: OnMouseDown sets it, OnTick grows it and OnMouseUp uses it.
        /// </summary>
        static Rectangle fillRect;
    }
}
