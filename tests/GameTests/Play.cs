// Drives the game as it runs: Game.Main once, then Events.Run again, with key events pushed into
// SDL's queue (dummy video and audio drivers) and a Tick handler that ends each run.
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Runtime.InteropServices;
using Admiral_Overalls;
using SdlDotNet;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace GameTests
{
    static class Play
    {
        [DllImport("libSDL-1.2.so.0")]
        static extern int SDL_PushEvent(byte[] ev);

        static bool started;

        static Play()
        {
            Environment.SetEnvironmentVariable("SDL_VIDEODRIVER", "dummy");
            Environment.SetEnvironmentVariable("SDL_AUDIODRIVER", "dummy");
            string dir = AppDomain.CurrentDomain.BaseDirectory;
            while (!Directory.Exists(Path.Combine(dir, "AdmiralOveralls")))
                dir = Path.GetDirectoryName(dir);
            Environment.CurrentDirectory = Path.Combine(dir, "AdmiralOveralls");
        }

        // Runs the game loop for the given number of ticks; a key pushed before comes first.
        public static void Ticks(int count)
        {
            int n = 0;
            TickEventHandler stop = (s, e) => { Events.TargetFps = 1000; if (++n >= count) Events.QuitApplication(); };
            Events.Tick += stop;
            try
            {
                if (started)
                    Events.Run();
                else
                {
                    started = true;
                    Game.Main(new string[0]);
                }
            }
            finally
            {
                Events.Tick -= stop;
            }
        }

        public static void Down(Key key) { Push(2, key); }
        public static void Up(Key key) { Push(3, key); }

        // A key pressed and let go, handled before the next tick.
        public static void Press(Key key)
        {
            Down(key);
            Up(key);
            Ticks(1);
        }

        public static void Hold(Key key, int ticks)
        {
            Down(key);
            Ticks(ticks);
            Up(key);
            Ticks(1);
        }

        static void Push(byte type, Key key)
        {
            byte[] ev = new byte[64];
            ev[0] = type;
            BitConverter.GetBytes((int)key).CopyTo(ev, 8);
            SDL_PushEvent(ev);
        }

        // The title screen with no window open, after the game has started.
        public static void ToTitle()
        {
            Ticks(1);
            Game.CurWindow = null;
            Game.AtGameOver = false;
            Game.State = GameState.MenuScreen;
        }

        // Any key on the title opens the menu.
        public static void Menu()
        {
            ToTitle();
            Press(Key.Space);
        }

        public static void NewGame()
        {
            Menu();
            Press(Key.N);
        }

        // A new game from the menu, then the level entered from its icon on the overworld.
        public static void EnterLevel(int level)
        {
            NewGame();
            Overworld.overworldLoc = Overworld.Levels[level].Location;
            Overworld.overworldLoc.Offset(-6, -6);
            Hold(Key.Space, 2);
            Assert.Equal(GameState.InGame, Game.State);
            Ticks(2);
        }

        // The live sprites of the level, of one type.
        public static List<T> Sprites<T>() where T : Sprite
        {
            List<T> found = new List<T>();
            foreach (string list in new[] { "SpriteList", "AddList" })
                foreach (Sprite s in (List<Sprite>)typeof(SpriteManager).GetField(list, BindingFlags.NonPublic | BindingFlags.Static).GetValue(null))
                    if (s is T && !s.Dead)
                        found.Add((T)s);
            return found;
        }

        // Stands the player on the level's exit, this far from its left edge.
        public static Sprite AtExit(int offset)
        {
            Sprite exit = Named("Exit");
            Game.MainChar.X = exit.X + offset;
            Game.MainChar.Y = exit.Y;
            return exit;
        }

        public static Sprite Named(string name)
        {
            return Sprites<Sprite>().Find(s => s.Name == name);
        }

        // A sprite of Sprites.txt placed as the level loader places it.
        public static Sprite Place(string name, float x, float y)
        {
            int line = Array.FindIndex(File.ReadAllLines("Data/Graphics/Sprites.txt"), l => l.Substring(9) == name);
            Sprite s = new Sprite(line, false);
            s.X = x;
            s.Y = y;
            return s;
        }

        public static string Labels(Window w)
        {
            string text = "";
            foreach (object label in (System.Collections.IEnumerable)typeof(Window).GetField("Labels", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(w))
                text += label.GetType().GetField("Text").GetValue(label) + "\n";
            return text;
        }
    }
}
