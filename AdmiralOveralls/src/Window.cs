/*
 * Builds and runs tile-framed dialog windows. Each window fills a rectangle of 8-pixel tiles with
 * border and inner images, draws outlined text labels placed relative to its corner, and counts
 * down an optional lifetime. Static factory methods build the main menu, story pages, credits,
 * save and load prompts, messages and end screens. OnKeyPress acts on a key according to window
 * type, usually by calling into Game or replacing Game.CurWindow with another window; every
 * construction plays a random splat sound.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using SdlDotNet;
using System.Drawing;

namespace Admiral_Overalls
{
    /// <summary>
    /// Location holds screen pixels once AddLabel has offset it by the window corner.
    /// </summary>
    struct Label
    {
        public Point Location;
        public Color Colour;
        public String Text;

        public Label(int x, int y)
        {
            Location = new Point(x, y);
            Colour = Color.White;
            Text = "";
        }
    }

    class Window
    {
        public enum WindowType { Normal, MainMenu, CreditsWindow, StoryWindow, SaveWindow, LoadWindow, GameOver, WinGame }
        /// <summary>
        /// Position and size are in 8-pixel tiles, and both ends are drawn, so width 20 at X 11
        /// covers tiles 11 to 31, which is pixels 88 to 255.
        /// </summary>
        private int X, Y, Width, Height;
        private List<Label> Labels;
        /// <summary>
        /// Set by Draw once Lifetime reaches zero.
        /// </summary>
        public bool Expired;
        public bool CloseOnAnyKey;
        public WindowType Type;
        /// <summary>
        /// Draw decrements before testing for zero, so the default -1 never expires, while 360
        /// expires on the 360th Draw.
        /// </summary>
        public int Lifetime = -1;
        public bool GetKeyInput;
        /// <summary>
        /// Current story page; the arrow keys keep it within 1 to 5.
        /// </summary>
        public int Page = 1;

        /// <summary>
        /// Tile images shared by all windows, loaded once by the static constructor.
        /// </summary>
        private static Surface Border;
        private static Surface Inner;

        static Window()
        {
            Border = new Surface("Data\\Graphics\\Window_Border.bmp");
            Inner = new Surface("Data\\Graphics\\Window_Inner.bmp");
        }

        public Window(int x, int y, int w, int h)
        {
            X = x;
            Y = y;
            Width = w;
            Height = h;

            Labels = new List<Label>();


            // Plays on every construction, so each story page turn and each message also splats.
            PlaySplat();
        }

        public void Draw()
        {
            Lifetime--;
            if (Lifetime == 0) Expired = true;

            // The loop is inclusive at both ends, giving Width + 1 by Height + 1 tiles.
            for (int Y = this.Y; Y <= this.Y + Height; Y++)
            {
                for (int X = this.X; X <= this.X + Width; X++)
                {
                    // The outermost ring of tiles gets the border image.
                    if (X == this.X || Y == this.Y || X == this.X + Width || Y == this.Y + Height)
                    {
                        Video.Screen.Blit(Border, new Point(X * 8, Y * 8));
                    }
                    else
                    {
                        Video.Screen.Blit(Inner, new Point(X * 8, Y * 8));
                    }
                }
            }
            
            // Bold is shared font state, turned on only for these labels and reset afterwards.
            Game.gameFont.Bold = true;
            foreach (Label l in Labels)
            {
                // Text is rendered anew on every Draw, and the surfaces are disposed at the end of
                // each pass.
                Surface s = Game.gameFont.Render(l.Text, Color.Black);
                Point loc = l.Location;

                // The offsets trace (+1,0), (-1,0), (0,+1), (0,-1) around the label, drawing a
                // black outline under the coloured text.
                loc.Offset(1, 0);
                Video.Screen.Blit(s, loc);
                loc.Offset(-2, 0);
                Video.Screen.Blit(s, loc);
                loc.Offset(1, 1);
                Video.Screen.Blit(s, loc);
                loc.Offset(0, -2);
                Video.Screen.Blit(s, loc);

                Surface t = Game.gameFont.Render(l.Text, l.Colour);
                Video.Screen.Blit(t, l.Location);
                s.Dispose();
                t.Dispose();
            }
            Game.gameFont.Bold = false;
        }

        /// <summary>
        /// x and y are pixels inside the window. The window's tile corner times 8 is added once
        /// here, so x 12 in a window at X 11 lands at pixel 100.
        /// </summary>
        public void AddLabel(String txt, int x, int y, Color col)
        {
            Label l = new Label(x, y);
            // Location is a field of the local struct copy, so Offset changes it in place before
            // the copy is added to the list.
            l.Location.Offset(X * 8, Y * 8);
            l.Text = txt;
            l.Colour = col;
            Labels.Add(l);
        }


        /// <summary>
        /// Only one block below acts, because each tests this window's Type, which replacing
        /// Game.CurWindow does not change.
        /// </summary>
        public void OnKeyPress(Key key)
        {
            // Normal windows ignore keys here.
            if (Type == WindowType.Normal) return;

            if (Type == WindowType.MainMenu)
            {
                switch (key)
                {
                    case Key.N: Game.NewGame(); Game.CurWindow = null; break;
                    // Save opens only from the Overworld; load opens from any state.
                    case Key.S:if (Game.State == GameState.Overworld) Game.CurWindow = GenerateFileWindow(false); break;
                    case Key.L: Game.CurWindow = GenerateFileWindow(true); break;
                    // Closes the menu unless Game.State is MenuScreen.
                    case Key.R:if (Game.State != GameState.MenuScreen) Game.CurWindow = null; break;
                    // Clears the current level with ClearLevel(false), then closes the menu.
                    case Key.O:if (Game.State == GameState.InGame) { Game.ClearLevel(false); Game.CurWindow = null; } break;
                    case Key.T: Game.CurWindow = GenerateStoryWindow(1); break;
                    case Key.C: Game.CurWindow = GenerateCreditsWindow(); break;
                    case Key.Q: Events.QuitApplication(); break;
                }
            }

            // Any key leaves the credits.
            if(Type == WindowType.CreditsWindow)
            {
                Game.CurWindow = GenerateMainMenu();
            }

            if (Type == WindowType.StoryWindow)
            {
                // The arrows move within pages 1 to 5 by building a new window; Escape returns to
                // the menu, and other keys do nothing.
                if (key == Key.LeftArrow && Page > 1) Game.CurWindow = GenerateStoryWindow(Page - 1);
                if (key == Key.RightArrow && Page < 5) Game.CurWindow = GenerateStoryWindow(Page + 1);
                if (key == Key.Escape) Game.CurWindow = GenerateMainMenu();
            }

            if(Type == WindowType.SaveWindow)
            {
                // Digit keys map to slots 0 to 9 by subtraction, which relies on them being
                // consecutive in the Key enum: Key.Seven gives slot 7. Any other key returns to
                // the main menu without saving.
                if (key >= Key.Zero && key <= Key.Nine)
                {
                    Game.SaveGame(key - Key.Zero);
                    Game.CurWindow = GenerateMsg("Saved!");
                }
                else Game.CurWindow = GenerateMainMenu();
            }

            if (Type == WindowType.LoadWindow)
            {
                if (key >= Key.Zero && key <= Key.Nine)
                {
                    // State becomes Overworld only when LoadGame reports success; otherwise a
                    // failure message replaces the prompt.
                    if (Game.LoadGame(key - Key.Zero))
                    {
                        Game.CurWindow = GenerateMsg("Loaded!");
                        Game.State = GameState.Overworld;
                    }
                    else
                    {
                        Game.CurWindow = GenerateMsg("Could not load!");
                    }
                }
                else Game.CurWindow = GenerateMainMenu();
            }
        }

        /// <summary>
        /// Rows start at pixel 16 and step by 22. c counts the rows shown, which vary with
        /// Game.State, and sets the height at 3 tiles per row plus 1.
        /// </summary>
        public static Window GenerateMainMenu()
        {
            Window w = new Window(11, 2, 20, 19);
            w.Type = WindowType.MainMenu;
            w.GetKeyInput = true;
            int c = 0;

            w.AddLabel("(N) New Game", 12, 16 + (c * 22), Color.White);
            c++;
            w.AddLabel("(L) Load Game", 12, 16 + (c * 22), Color.White);
            c++;
            // Save and Resume appear in any state other than MenuScreen.
            if (Game.State != GameState.MenuScreen)
            {
                w.AddLabel("(S) Save Game", 12, 16 + (c * 22), Color.White);
                c++;
            }
            w.AddLabel("(T) The Story So Far..", 12, 16 + (c * 22), Color.White);
            c++;

            w.AddLabel("(C) Credits", 12, 16 + (c * 22), Color.White);
            c++;

            if (Game.State != GameState.MenuScreen)
            {
                w.AddLabel("(R) Resume Game", 12, 16 + (c * 22), Color.White);
                c++;
            }

            if (Game.State == GameState.InGame)
            {
                w.AddLabel("(O) Return to Overworld", 12, 16 + (c * 22), Color.White);
                c++;
            }

            w.AddLabel("(Q) Quit", 12, 16 + (c * 22), Color.White);
            c++;

            // Replaces the initial height: under MenuScreen the menu has 5 rows, giving 16 tiles;
            // in game all 8 rows show, giving 25.
            w.Height = c * 3 + 1;

            return w;
        }

        /// <summary>
        /// Each page is a fixed set of lines at c times 16 pixels, with c starting at 1, and c += 2
        /// leaves a blank line. The page indicator sits at y 192, and a page outside 1 to 5 yields
        /// an empty frame.
        /// </summary>
        public static Window GenerateStoryWindow(int page)
        {
            Window w = new Window(1, 1, 37, 27);
            // Stored so OnKeyPress can build the neighbouring page.
            w.Page = page;
            w.Type = WindowType.StoryWindow;
            w.GetKeyInput = true;
            int c = 1;

            if (page == 1)
            {
                w.AddLabel("Meet Admiral Billy Overalls. Your average 14-", 12, c * 16, Color.White);
                c++;
                w.AddLabel("year-old Interstellar Transport pilot.", 12, c * 16, Color.White);
                c += 2;
                w.AddLabel("Or at least, until that faithful night when a", 12, c * 16, Color.White);
                c++;
                w.AddLabel("typical by-the-book fruit transport operation", 12, c * 16, Color.White);
                c++;
                w.AddLabel("went horribly wrong.", 12, c * 16, Color.White);
                c += 2;
                w.AddLabel("By chance, a massive asteroid storm caught the", 12, c * 16, Color.White); 
                c++;
                w.AddLabel("Admiral offguard, forcing him to steer far off", 12, c * 16, Color.White); 
                c++;
                w.AddLabel("course into the uncharted realms of space.", 12, c * 16, Color.White); 
                c++;
                w.AddLabel("Page 1  ->", 120, 192, Color.Aqua);
            }

            if (page == 2)
            {
                w.AddLabel("Being so far away from the nearest space station,", 12, c * 16, Color.White);
                c++;
                w.AddLabel("Billy's radio was dead, his nerves, rattled, and", 12, c * 16, Color.White);
                c++;
                w.AddLabel("his cargo load steadily going bad. Not to mention", 12, c * 16, Color.White);
                c++;
                w.AddLabel("his mom was expecting him home by supper.", 12, c * 16, Color.White);
                c += 2;
                w.AddLabel("Just when things looked like they couldn't", 12, c * 16, Color.White);
                c++;
                w.AddLabel("get bleaker, a not-so-distant (and", 12, c * 16, Color.White);
                c++;
                w.AddLabel("coincidentally also uncharted) planet Torzak", 12, c * 16, Color.White);
                c++;
                w.AddLabel("came into view. Billy knew he would have to", 12, c * 16, Color.White);
                c++;
                w.AddLabel("attempt a landing in order to refill his ship's", 12, c * 16, Color.White);
                c++;
                w.AddLabel("<-  Page 2  ->", 100, 192, Color.Aqua);
            }

            if (page == 3)
            {
                w.AddLabel("supply of Fuel Crystals and try to get off without", 12, c * 16, Color.White);
                c++;
                w.AddLabel("disturbing the natives.", 12, c * 16, Color.White);
                c += 2;
                w.AddLabel("Sadly, misfortune struck again, as Admiral", 12, c * 16, Color.White);
                c++;
                w.AddLabel(" Overalls' engine cut out inside the planet's", 12, c * 16, Color.White);
                c++;
                w.AddLabel("atmosphere, leaving the panicked Admiral into a", 12, c * 16, Color.White);
                c++;
                w.AddLabel("long fall to the alien surface.", 12, c * 16, Color.White);
                c += 2;
                w.AddLabel("**********  CRRRRRAAAAAAASH! *************", 12, c * 16, Color.Red);
                c += 2;
                w.AddLabel("<-  Page 3  ->", 100, 192, Color.Aqua);
            }
            if (page == 4)
            {
                w.AddLabel("Upon awakening, Billy realized that not only", 12, c * 16, Color.White);
                c++;
                w.AddLabel("were all of his weapons (except his trusty", 12, c * 16, Color.White);
                c++;
                w.AddLabel("slingshot) gone, but his cargo of fruits must", 12, c * 16, Color.White);
                c++;
                w.AddLabel("have come loose and scattered across the valley", 12, c * 16, Color.White);
                c++;
                w.AddLabel("he crash-landed in! How could things get worse?", 12, c * 16, Color.White);
                c += 2;
                w.AddLabel("The situation is certainly looking grim for", 12, c * 16, Color.White);
                c++;
                w.AddLabel("Admiral Overalls, but he's reasonably sure that", 12, c * 16, Color.White);
                c++;
                w.AddLabel("he'll be able to collect most of his fruit cargo,", 12, c * 16, Color.White);
                c++;
                w.AddLabel("load his slingshot on tomatoes, and find enough", 12, c * 16, Color.White);
                c++;
                w.AddLabel("<-  Page 4  ->", 100, 192, Color.Aqua);
            }
            if (page == 5)
            {
                w.AddLabel("Fuel Crystals to get his ship back up in the air.", 12, c * 16, Color.White);
                c++;
                w.AddLabel("All in time for supper at 6", 12, c * 16, Color.White);
                c += 2;
                w.AddLabel("\"Who knows?\" Billy thought.", 12, c * 16, Color.Lime);
                c++;
                w.AddLabel("\"Maybe the natives are friendly...", 12, c * 16, Color.Lime);
                c++;
                w.AddLabel("<-  Page 5", 100, 192, Color.Aqua);
            }

            return w;
        }

        /// <summary>
        /// Credit lines use fixed pixel offsets; any key returns to the main menu.
        /// </summary>
        public static Window GenerateCreditsWindow()
        {
            Window w = new Window(11, 2, 20, 23);
            w.Type = WindowType.CreditsWindow;
            w.GetKeyInput = true;

            w.AddLabel("Programming", 43, 15, Color.Red);
            w.AddLabel("Alex Carter", 30, 42, Color.White);
            w.AddLabel("Art & Animation", 38, 80, Color.Lime);
            w.AddLabel("Level Design", 45, 96, Color.HotPink);
            w.AddLabel("Original Music", 40, 112, Color.Yellow);
            w.AddLabel("Sam Rivers", 50, 141, Color.White);
            w.AddLabel("(www.samrivers.example)", 24, 157, Color.WhiteSmoke);

            return w;
        }

        /// <summary>
        /// One prompt serves both save and load. The flag only picks the Type and wording, and
        /// OnKeyPress handles the digit that follows.
        /// </summary>
        public static Window GenerateFileWindow(bool load)
        {
            Window w = new Window(11, 5, 20, 10);
            w.GetKeyInput = true;
            
            if (!load)
            {
                w.Type = WindowType.SaveWindow;
                w.AddLabel("Select a slot to save your", 10, 10, Color.White);
                w.AddLabel("game to.", 10, 26, Color.White);
            }
            else
            {
                w.Type = WindowType.LoadWindow;
                w.AddLabel("Select a slot to load your", 10, 10, Color.White);
                w.AddLabel("game from.", 10, 26, Color.White);
            }

            w.AddLabel("( 0 - 9 )", 60, 50, Color.Magenta);

            return w;
        }

        /// <summary>
        /// Width grows with the text at msg.Length + 2 tiles: Saved! gives 8, drawn as 9 tiles,
        /// which is 72 pixels.
        /// </summary>
        public static Window GenerateMsg(String msg)
        {
            Window w = new Window(2, 2, msg.Length + 2, 4);
            w.CloseOnAnyKey = true;
            // Normal type makes OnKeyPress ignore keys, leaving CloseOnAnyKey as the only
            // key-related setting.
            w.Type = WindowType.Normal;
            w.AddLabel(msg, 10, 10, Color.White);
            return w;
        }

        public static void PlaySplat()
        {
            Random rnd = new Random();
            // Next(3) returns 0 to 2, so the sound name ends in 1, 2 or 3.
            int r = rnd.Next(3) + 1;
            Game.PlaySound("Splat " + r);
        }

        public static Window GenerateGameOver()
        {
            Window w = new Window(15, 11, 10, 4);
            w.Type = WindowType.GameOver;
            // Expires on its 360th Draw and takes no key input.
            w.Lifetime = 360;
            w.AddLabel("Game Over", 10, 10, Color.Red);
            return w;
        }

        public static Window GenerateWinStory()
        {
            Window w = new Window(1, 1, 37, 27);
            w.Type = WindowType.WinGame;
            w.CloseOnAnyKey = true;
            // c += 3 below leaves two blank rows before the farewell line.
            int c = 1;

            w.AddLabel("And so, with the precious Fuel Crystals collected,", 12, c * 16, Color.White);
            c++;
            w.AddLabel("and the evil denizens of Torzak thorougly soaked in", 12, c * 16, Color.White);
            c++;
            w.AddLabel("tomato juice, Admiral Overalls adjusts his baseball", 12, c * 16, Color.White);
            c++;
            w.AddLabel("cap and climbs into his repaired spaceship and", 12, c * 16, Color.White);
            c++;
            w.AddLabel("prepares to blast off into the sparkling night sky.", 12, c * 16, Color.White);
            c += 3;
            w.AddLabel("Farewell Admiral Overalls, and good luck!", 12, c * 16, Color.Aqua);

            return w;
        }
    }
}
