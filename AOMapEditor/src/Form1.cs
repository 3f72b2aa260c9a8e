/*
 * Runs the palette window that drives the editor. On load it starts the SDL view on its own thread
 * and fills the list with tile thumbnails. The Tiles and Entities buttons swap the list between
 * Tiles.txt and Sprites.txt and set Game.Mode, and the selected item's index becomes
 * Game.CurrentTile. The other buttons save and load the binary map, pick the background and music,
 * and resize the grid through the static fields of TileEngine and Game.
 */
using System;
using System.IO;
using System.Windows.Forms;
using System.Drawing;
using System.Threading;
using SdlDotNet;

namespace AO_Map_Editor
{
    public partial class Form1 : Form
    {
        /// <summary>
        /// Base folder for every Data\Graphics path; handlers reset the current directory to it
        /// before they open files by relative path.
        /// </summary>
        public static string MyDir;
        
        public Form1()
        {
            InitializeComponent();
            Game.Form = this;
        }

        private void Form1_Load(object s, EventArgs e)
        {
            MyDir = Environment.CurrentDirectory;
            this.Left = 800;
            this.Top = 200;

            // Game's constructor blocks in the SDL event loop, so it runs on its own thread to
            // keep this form responsive.
            Thread t = new Thread(LaunchGame);
            t.Start();

            // Game.Mode starts at 255, so this call passes its guard and fills the list with
            // tiles.
            button1_Click(this, new EventArgs());
            LV.SmallImageList = Images;
        }

        private void AddImage(string fn)
        {
            try
            {
                Environment.CurrentDirectory = MyDir;
                Bitmap source = (Bitmap)Image.FromFile(Path.Combine("Data", "Graphics", fn + ".bmp"));

                // The thumbnail is the top-left 16x16 pixels of the bitmap, and each item uses the
                // image just added, so item and image positions stay equal.
                Bitmap thumbnail = new Bitmap(16, 16);
                Graphics graphics = Graphics.FromImage(thumbnail);
                graphics.DrawImageUnscaledAndClipped(source, new Rectangle(0,0,16,16));
                graphics.Dispose();
                Images.Images.Add(thumbnail);
                LV.Items.Add(fn, Images.Images.Count - 1);
                // Mono's ImageList keeps the bitmap itself, so only the source is disposed.
                source.Dispose();

            }
            catch (FileNotFoundException)
            {
                // Only a missing file is caught here; other load errors propagate to the caller.
                MessageBox.Show("Could not load \"" + fn + "\".");
            }
        }

        void LaunchGame()
        {
            Game.TickCount = 0;
            Game g = new Game();
        }

        private void button1_Click(object sender, EventArgs e)
        {
            if (Game.Mode == 0) // already tiles
                return;

            Game.Mode = 0;
            Game.CurrentTile = 0;
            Images.Images.Clear();
            LV.Items.Clear();
            Environment.CurrentDirectory = MyDir;
            using (StreamReader sr = new StreamReader(@"Data\Graphics\Tiles.txt"))
            {
                string data;
                while ((data = sr.ReadLine()) != null)
                {
                    // Same line format and order as TileEngine.LoadTiles, so list index i matches
                    // TileEngine.Tiles[i].
                    data = data.Substring(4); //  basics: bmp = @"0003x1.bmp"
                    AddImage(data);
                }
            }
            LV.Refresh();
        }

        private void button2_Click(object sender, EventArgs e)
        {
            if (Game.Mode == 1) // already sprites
                return;
 
            Game.Mode = 1;
            Game.CurrentTile = 0;

            Images.Images.Clear();
            LV.Items.Clear();
            Environment.CurrentDirectory = MyDir;
            using (StreamReader sr = new StreamReader(@"Data\Graphics\Sprites.txt"))
            {
                string data;
                while ((data = sr.ReadLine()) != null)
                {
                    // Entity names start at the ninth character; Game reads the two-digit sizes in
                    // front of them from the same lines.
                    data = data.Substring(9); // "00 00 0000x0
                    AddImage(data);
                }
            }
            LV.ArrangeIcons(ListViewAlignment.SnapToGrid);
            LV.AutoArrange = true;
            LV.Refresh();

        }

        private void LV_SelectedIndexChanged(object sender, EventArgs e)
        {
            // With MultiSelect off, at most one item is selected; in mode 0 its index picks a
            // tile, and in mode 1 it picks the list item whose text names the sprite.
            if (LV.SelectedItems.Count > 0)
                Game.CurrentTile = LV.SelectedItems[0].Index;
        }

        private void button3_Click(object sender, EventArgs e)
        {
            if (SFD.ShowDialog() == DialogResult.OK)
            {
                // File layout: the background name, then width and height as Int32, then one Int32
                // per cell row by row with y outer, then the sprite count, one index-X-Y entry per
                // occupied SpriteMap cell, and the music name. An empty cell writes IndexOf(null),
                // which is -1, and a 50x50 map writes 2500 cell values.
                using (BinaryWriter bw = new BinaryWriter(SFD.OpenFile()))
                {
                    bw.Write(TileEngine.BGName);
                    bw.Write(TileEngine.Width);
                    bw.Write(TileEngine.Height);
                    for (int y = 0; y < TileEngine.Height; y++)
                        for (int x = 0; x < TileEngine.Width; x++)
                            bw.Write(TileEngine.Tiles.IndexOf(TileEngine.Map[x, y]));

                    bw.Write(SpriteManager.Count);
                    for (int y = 0; y < TileEngine.Height; y++)
                        for (int x = 0; x < TileEngine.Width; x++)
                            if (Game.SpriteMap[x, y] != null)
                            {
                                bw.Write(Game.SpriteMap[x, y].Index);
                                bw.Write(Game.SpriteMap[x, y].X);
                                bw.Write(Game.SpriteMap[x, y].Y);
                            }

                    // A null music name is written as an empty string, which the loader treats as
                    // absent.
                    bw.Write(TileEngine.MusicFile ?? "");
                    
                }
            }
        }

        private void button4_Click(object sender, EventArgs e)
        {
            if (OFD.ShowDialog() == DialogResult.OK)
            {
                SpriteManager.Clear();
                using (BinaryReader br = new BinaryReader(OFD.OpenFile()))
                {
                    // The background is looked up by name under Data\Graphics relative to MyDir, so it
                    // must be there.
                    Environment.CurrentDirectory = MyDir;
                    TileEngine.BGName = br.ReadString();

                    TileEngine.Background = new Surface(@"Data\Graphics\" + TileEngine.BGName);
               
                    TileEngine.Width = br.ReadInt32();
                    TileEngine.Height = br.ReadInt32();
                    valW.Value = TileEngine.Width;
                    valH.Value = TileEngine.Height;

                    TileEngine.ClearAndCreate(TileEngine.Width, TileEngine.Height);
                    SpriteManager.Clear();

                    for (int y = 0; y < TileEngine.Height; y++)
                        for (int x = 0; x < TileEngine.Width; x++)
                        {
                            int tile = br.ReadInt32();
                            // Indices outside the palette, including -1 for empty cells, leave the
                            // cell null.
                            if (tile >= 0 && tile < TileEngine.Tiles.Count)
                                TileEngine.Map[x, y] = TileEngine.Tiles[tile];
                        }
                    int num = br.ReadInt32();
                    // Sprites are built from list item text, so the list must show entities before
                    // entries are read.
                    if (num > 0 && Game.Mode != 1)
                        button2_Click(this, null);

                    for (int i = 0; i < num; i++)
                    {
                        byte index = br.ReadByte();
                        // Each entry is read as a byte index and two pixel floats, and dividing by 16
                        // gives the cell; for example, 48.0 gives column 3.
                        int x = (int)(br.ReadSingle() / 16);
                        int y = (int)(br.ReadSingle() / 16);

                        if (index < LV.Items.Count) // if i removes sprites from the list we can have problems
                        {
                            Game.SpriteMap[x, y] = new Sprite(LV.Items[index].Text);
                            Game.SpriteMap[x, y].X = x * 16;
                            Game.SpriteMap[x, y].Y = y * 16;
                            Game.SpriteMap[x, y].Index = index;
                            Game.SpriteMap[x, y].NumFrames = 2;
                        }
                    }
                    // An empty music string is saved as a single length byte, so more than one byte
                    // left means a name is present; otherwise MusicFile keeps its previous value.
                    if (br.BaseStream.Length - br.BaseStream.Position > 1)
                        TileEngine.MusicFile = br.ReadString();
                }
            }
        }

        private void button5_Click(object sender, EventArgs e)
        {
            if (OPD.ShowDialog() == DialogResult.OK)
                try
                {
                    Surface s = new Surface(OPD.FileName);
                    TileEngine.Background = s;
                    string name = "";
                    // Keeps only the text after the last slash or backslash; for example,
                    // C:\maps\sky.bmp gives sky.bmp.
                    for(int i=0;i<OPD.FileName.Length;i++)
                    {
                        if (OPD.FileName[i] == '\\' || OPD.FileName[i] == '/')
                            name = "";
                        else
                            name += OPD.FileName[i];
                    }
                    TileEngine.BGName = name;
                }
                catch (Exception) 
                {
                    MessageBox.Show("Could not load this image.");
                }
        }

        private void button6_Click(object sender, EventArgs e)
        {
            int oldW = TileEngine.Width, oldH = TileEngine.Height;

            TileEngine.Width = (int)valW.Value;
            TileEngine.Height = (int)valH.Value;

            // ClearAndCreate replaces both arrays, so copies are taken first and the overlapping
            // corner is copied back; for example, 50x50 to 30x60 keeps columns 0-29 and rows 0-49.
            Tile[,] m = (Tile[,])TileEngine.Map.Clone();
            Sprite[,] s = (Sprite[,])Game.SpriteMap.Clone();

            TileEngine.ClearAndCreate(TileEngine.Width, TileEngine.Height);

            for (int x = 0; x < Math.Min(oldW, TileEngine.Width); x++)
                for (int y = 0; y < Math.Min(oldH, TileEngine.Height); y++)
                {
                    TileEngine.Map[x, y] = m[x, y];
                    Game.SpriteMap[x, y] = s[x, y];
                }

            // Entities cut off leave the sprite list too, so a save counts only those it writes.
            for (int x = 0; x < oldW; x++)
                for (int y = 0; y < oldH; y++)
                    if (s[x, y] != null && (x >= TileEngine.Width || y >= TileEngine.Height))
                        SpriteManager.RemoveSprite(s[x, y]);
        }

        private void button7_Click(object sender, EventArgs e)
        {
            if (OMD.ShowDialog() == DialogResult.OK)
            {
                string name = "";
                // Uses the same last-path-segment extraction as the background picker, so only the
                // bare file name is stored.
                for (int i = 0; i < OMD.FileName.Length; i++)
                {
                    if (OMD.FileName[i] == '\\' || OMD.FileName[i] == '/')
                        name = "";
                    else
                        name += OMD.FileName[i];
                }
                TileEngine.MusicFile = name;
            }
        }
    }
}
