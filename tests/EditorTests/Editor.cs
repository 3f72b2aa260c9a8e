// Runs the editor as a user does: its own process on the test's X display, clicked and typed at
// with xdotool; what it saves is read back as the game reads a map.
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Text;
using System.Threading;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace EditorTests
{
    class Editor : IDisposable
    {
        public static readonly string GameDir;
        static readonly string Exe;
        readonly Process process;

        static Editor()
        {
            string dir = AppDomain.CurrentDomain.BaseDirectory;
            while (!Directory.Exists(Path.Combine(dir, "AdmiralOveralls")))
                dir = Path.GetDirectoryName(dir);
            GameDir = Path.Combine(dir, "AdmiralOveralls");
            Exe = Path.Combine(dir, "AOMapEditor", "bin", "Debug", "net48", "AOMapEditor.exe");
        }

        public Editor()
        {
            ProcessStartInfo start = new ProcessStartInfo("mono", "\"" + Exe + "\"");
            start.WorkingDirectory = GameDir;
            start.UseShellExecute = false;
            start.EnvironmentVariables["MONO_IOMAP"] = "all";
            start.EnvironmentVariables["SDL_AUDIODRIVER"] = "dummy";
            start.EnvironmentVariables.Remove("SDL_VIDEODRIVER");
            process = Process.Start(start);
            for (int i = 0; i < 100 && Caption() == ""; i++)
                Thread.Sleep(200);
            Thread.Sleep(1000);
        }

        public bool Exited
        {
            get { return process.WaitForExit(3000); }
        }

        // The SDL view's caption, which names the cell under the mouse.
        public string Caption()
        {
            return Xdotool("search --name \"^X: \" getwindowname").Trim();
        }

        public static string Xdotool(string args)
        {
            ProcessStartInfo start = new ProcessStartInfo("xdotool", args);
            start.UseShellExecute = false;
            start.RedirectStandardOutput = true;
            Process p = Process.Start(start);
            string output = p.StandardOutput.ReadToEnd();
            p.WaitForExit();
            Thread.Sleep(150);
            return output;
        }

        // The SDL view sits at the top left; with the view at its start, cell (0, 0) is at its centre.
        public void Drag(int button, int x1, int y1, int x2, int y2)
        {
            Xdotool(string.Format("mousemove {0} {1} mousedown {2}", 328 + x1 * 16, 248 + y1 * 16, button));
            Xdotool(string.Format("mousemove {0} {1}", 328 + x2 * 16, 248 + y2 * 16));
            Xdotool("mouseup " + button);
        }

        public void Click(int x, int y)
        {
            Xdotool(string.Format("mousemove {0} {1} click 1", x, y));
        }

        // A button of the palette window, which opens at (800, 200).
        public void Button(string name)
        {
            switch (name)
            {
                case "Tiles": Click(880, 558); break;
                case "Entities": Click(1116, 558); break;
                case "Save": Click(946, 589); break;
                case "Load": Click(1041, 589); break;
                case "Background": Click(927, 642); break;
                case "Music": Click(927, 687); break;
                case "Dimensions": Click(1096, 642); break;
            }
            Thread.Sleep(800);
        }

        // Types the width and height and applies them.
        public void Dimensions(int width, int height)
        {
            Xdotool("mousemove 1060 672 click 1 key End BackSpace BackSpace BackSpace type " + width);
            Xdotool("key Tab mousemove 1060 700 click 1 key End BackSpace BackSpace BackSpace type " + height);
            Xdotool("key Tab");
            Button("Dimensions");
        }

        // Picks a tile; the list shows five to a row.
        public void PickTile(int tile)
        {
            Click(845 + 69 * tile, 223);
        }

        // Picks an entity; the list shows three to a row.
        public void Pick(int item)
        {
            Click(850 + 107 * (item % 3), 223 + 18 * (item / 3));
        }

        // Fills a file dialog that a button opened.
        public void Choose(string path)
        {
            Xdotool("key ctrl+a");
            Xdotool("type --delay 20 \"" + path + "\"");
            Xdotool("key Return");
            Thread.Sleep(800);
        }

        public Map Save()
        {
            string path = Path.Combine(Path.GetTempPath(), "editor-test.aom");
            File.Delete(path);
            Button("Save");
            Choose(path);
            return Map.Read(path);
        }

        public void Dispose()
        {
            if (!process.HasExited)
                process.Kill();
        }
    }

    // The .aom layout that Form1.button3_Click writes.
    class Map
    {
        public string Background, Music;
        public int Width, Height;
        public int[,] Tiles;
        public List<Tuple<byte, float, float>> Entities = new List<Tuple<byte, float, float>>();
        public byte[] Bytes;

        public static Map Read(string path)
        {
            Map m = new Map();
            m.Bytes = File.ReadAllBytes(path);
            BinaryReader r = new BinaryReader(new MemoryStream(m.Bytes));
            m.Background = r.ReadString();
            m.Width = r.ReadInt32();
            m.Height = r.ReadInt32();
            m.Tiles = new int[m.Width, m.Height];
            for (int y = 0; y < m.Height; y++)
                for (int x = 0; x < m.Width; x++)
                    m.Tiles[x, y] = r.ReadInt32();
            int count = r.ReadInt32();
            for (int i = 0; i < count; i++)
                m.Entities.Add(Tuple.Create(r.ReadByte(), r.ReadSingle(), r.ReadSingle()));
            m.Music = r.ReadString();
            Assert.Equal(r.BaseStream.Length, r.BaseStream.Position);
            return m;
        }
    }
}
