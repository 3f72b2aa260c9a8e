// One test a job of the game, each driven through the running game.
using System.Drawing;
using System.IO;
using Admiral_Overalls;
using SdlDotNet;
using Xunit;

namespace GameTests
{
    /// <summary>
    /// The tests share the static Game, Overworld and TileEngine state and one running game loop,
    /// which is why Play's assembly attribute turns off parallel runs; each test first sets that
    /// state up through Play's helpers.
    /// </summary>
    public class JobTests
    {
        [Fact]
        public void G1_IntroSlidesTheLogoZoomsTheTitleThenShowsIt()
        {
            // The first tick starts the game through Game.Main and later calls resume the loop, so
            // the intro is restarted by hand below.
            Play.Ticks(1);
            Game.CurWindow = null;
            Game.State = GameState.Intro;
            Game.IntroCount = 0;
            // After 150 ticks the screen's centre holds the asserted colour, and after 330 more
            // the intro has moved to the menu screen on its own.
            Play.Ticks(150);
            Assert.Equal(Color.FromArgb(255, 20, 20, 60), Video.Screen.GetPixel(160, 120));
            Play.Ticks(330);
            Assert.Equal(GameState.MenuScreen, Game.State);
            Assert.Equal(Color.FromArgb(255, 200, 80, 40), Video.Screen.GetPixel(5, 5));

            Game.State = GameState.Intro;
            Game.IntroCount = 0;
            // Escape cuts the intro short and goes straight to the menu screen.
            Play.Press(Key.Escape);
            Assert.Equal(GameState.MenuScreen, Game.State);
        }

        [Fact]
        public void G2_MenuOpensFromTheTitleAndInPlay()
        {
            Play.Menu();
            Assert.Equal(Window.WindowType.MainMenu, Game.CurWindow.Type);
            // On the title the menu has no save entry; once a game runs it gains one, as checked
            // after Escape on the overworld.
            Assert.DoesNotContain("(S) Save Game", Play.Labels(Game.CurWindow));
            // N starts a new game on the overworld at (20, 20) with four lives and no window open.
            Play.Press(Key.N);
            Assert.Null(Game.CurWindow);
            Assert.Equal(GameState.Overworld, Game.State);
            Assert.Equal(new Point(20, 20), Overworld.overworldLoc);
            Assert.Equal(4, Game.Lives);

            Play.Press(Key.Escape);
            Assert.Contains("(S) Save Game", Play.Labels(Game.CurWindow));
            Play.Press(Key.R);
            Assert.Null(Game.CurWindow);

            Play.EnterLevel(0);
            Play.Press(Key.Escape);
            Assert.Contains("(O) Return to Overworld", Play.Labels(Game.CurWindow));
            // Leaving a level through the menu returns to the overworld without marking the level
            // completed.
            Play.Press(Key.O);
            Assert.Equal(GameState.Overworld, Game.State);
            Assert.False(Overworld.Levels[0].Completed);
        }

        [Fact]
        public void G3_StoryTurnsItsFivePages()
        {
            Play.Menu();
            Play.Press(Key.T);
            Assert.Equal(Window.WindowType.StoryWindow, Game.CurWindow.Type);
            // Left on the first page keeps page 1, and five presses of right stop at page 5, so
            // paging clamps at both ends.
            Play.Press(Key.LeftArrow);
            Assert.Equal(1, Game.CurWindow.Page);
            for (int i = 0; i < 5; i++)
                Play.Press(Key.RightArrow);
            Assert.Equal(5, Game.CurWindow.Page);
            Play.Press(Key.LeftArrow);
            // One step back from page 5 shows the label of page 4 between its arrows.
            Assert.Contains("<-  Page 4  ->", Play.Labels(Game.CurWindow));
            Play.Press(Key.Escape);
            Assert.Equal(Window.WindowType.MainMenu, Game.CurWindow.Type);
        }

        [Fact]
        public void G4_CreditsGoBackToTheMenuOnAKey()
        {
            Play.Menu();
            Play.Press(Key.C);
            Assert.Equal(Window.WindowType.CreditsWindow, Game.CurWindow.Type);
            // Any key, here Space, closes the credits and reopens the main menu.
            Play.Press(Key.Space);
            Assert.Equal(Window.WindowType.MainMenu, Game.CurWindow.Type);
        }

        [Fact]
        public void G5_OverworldWalksStopsAtBlackAndEntersALevel()
        {
            Play.NewGame();
            // Hold keeps the key down for 30 ticks and lets go before one more, so the walk from x
            // 20 to x 50 is one pixel a tick.
            Play.Hold(Key.RightArrow, 30);
            Assert.Equal(new Point(50, 20), Overworld.overworldLoc);

            // The black wall at x 140 stops the walker's feet (x + 3 to x + 12).
            Overworld.overworldLoc = new Point(120, 30);
            Play.Hold(Key.RightArrow, 20);
            // At x 127 the feet reach 127 + 12 = 139, the last column before the wall, so the
            // walker goes no further.
            Assert.Equal(127, Overworld.overworldLoc.X);

            Overworld.overworldLoc = new Point(64, 54);
            // One tick on this spot makes the overworld take level 0 as the current level.
            Play.Ticks(1);
            Assert.Same(Overworld.Levels[0], Overworld.CurLevel);
            Overworld.Levels[0].Complete();
            // Space on a completed level leaves the game on the overworld and clears the current
            // level instead of entering it.
            Play.Hold(Key.Space, 2);
            Assert.Equal(GameState.Overworld, Game.State);
            Assert.Null(Overworld.CurLevel);

            Overworld.Levels[0].Completed = false;
            Play.Hold(Key.Space, 2);
            // Once not completed, the same level is entered and its map "Meadow" is loaded.
            Assert.Equal(GameState.InGame, Game.State);
            Assert.Equal("Meadow", TileEngine.FilePath);
        }

        [Fact]
        public void G6_LevelPlayWalksJumpsAndFollowsThePlayer()
        {
            Play.EnterLevel(0);
            Player ao = Game.MainChar;
            float x = ao.X, y = ao.Y;
            Play.Hold(Key.RightArrow, 60);
            // Sixty ticks of walking carry the player more than 60 pixels.
            Assert.True(ao.X > x + 60);
            Play.Hold(Key.UpArrow, 40);
            Assert.True(ao.Y < y - 30);
            Play.Ticks(60);
            // Sixty ticks after the jump the player is back within a pixel of the starting height.
            Assert.InRange(ao.Y, y - 1, y + 1);
            Play.Hold(Key.RightArrow, 200);
            // After a long walk right the camera's X equals the player's X cut to an int, so the
            // view follows the player.
            Assert.Equal((int)ao.X, TileEngine.X);

            // The HUD: three full hearts, then one lost
            Assert.Equal(Color.FromArgb(255, 255, 0, 0), Video.Screen.GetPixel(140, 230));
            Game.Health = 2;
            // One tick redraws the HUD, so the lost heart shows in its darker colour.
            Play.Ticks(1);
            Assert.Equal(Color.FromArgb(255, 80, 0, 0), Video.Screen.GetPixel(140, 230));
        }

        [Fact]
        public void G7_ATomatoFlashesAndKillsAnEnemyAndAPinataDropsFruit()
        {
            Play.EnterLevel(0);
            Player ao = Game.MainChar;
            int tomatoes = Game.Tomatos;
            // The pinata sits 40 pixels right of and 8 above the player, in the path of a thrown
            // tomato.
            Enemy_Pinata pinata = new Enemy_Pinata();
            pinata.X = ao.X + 40;
            pinata.Y = ao.Y - 8;
            Play.Hold(Key.Space, 2);
            // Each throw with Space uses up one tomato.
            Assert.Equal(tomatoes - 1, Game.Tomatos);
            Play.Ticks(40);
            // The first hit takes one point of health and starts the damage flash counter.
            Assert.Equal(1, pinata.Health);
            Assert.True(pinata.DamageCount > 0);
            Play.Hold(Key.Space, 2);
            Play.Ticks(40);
            Assert.True(pinata.Dead);
            Assert.Contains(Play.Sprites<Sprite>(), s => s.Name.StartsWith("Death"));
            // Fourteen live fruit sprites are expected, which the test reads as ten from the
            // pinata on top of four others.
            Assert.Equal(10, Play.Sprites<Sprite>().FindAll(s => s.ID == Sprite.SPRITE_FRUIT).Count - 4);
        }

        [Fact]
        public void G8_PickupsScoreAndCount()
        {
            Play.EnterLevel(0);
            Player ao = Game.MainChar;
            int lives = Game.Lives, tomatoes = Game.Tomatos, gems = Game.GemsLeft;
            foreach (string item in new[] { "Banana", "Tomato", "Extra Life", "Red Key", "Gem Green" })
                Play.Place(item, ao.X, ao.Y + 16);
            Play.Ticks(2);
            // Together the five pickups give 300 points, one more tomato, one more life, the red
            // key as the only item and one gem fewer.
            Assert.Equal(300, Game.Points);
            Assert.Equal(tomatoes + 1, Game.Tomatos);
            Assert.Equal(lives + 1, Game.Lives);
            Assert.Equal(new[] { "Red Key" }, Game.Items.ToArray());
            Assert.Equal(gems - 1, Game.GemsLeft);
            Assert.Contains(Play.Sprites<Points>(), p => p.Y < ao.Y + 16);
        }

        [Fact]
        public void G9_EnemiesMoveAndHurtOnContact()
        {
            Play.EnterLevel(1);
            Player ao = Game.MainChar;
            Enemy[] enemies = { new Enemy_Bounder(BounderType.Red), new Enemy_Roller(RollerType.Blue), new Enemy_Bat(BatType.Normal),
                new Enemy_Ghost(), new Enemy_CrocMan(), new Enemy_Alien() };
            foreach (Enemy e in enemies)
            {
                e.X = 600;
                // An enemy with 32-high frames starts at y 176, any other 16 lower at 192, all at
                // x 600.
                e.Y = e.FrameHeight == 32 ? 176 : 192;
            }
            Play.Ticks(200);
            foreach (Enemy e in enemies)
                Assert.True(e.X != 600 || e.Y != (e.FrameHeight == 32 ? 176 : 192), e.Name);

            Game.Health = 3;
            // Clearing DamageCount ends any safe period, so the bounder's touch costs exactly one
            // heart.
            ao.DamageCount = 0;
            Enemy_Bounder bounder = new Enemy_Bounder(BounderType.Green);
            bounder.X = ao.X;
            bounder.Y = ao.Y + 16;
            Play.Ticks(2);
            Assert.Equal(2, Game.Health);
        }

        [Fact]
        public void G10_TheExitWinsTheLevelOnceEveryGemIsTaken()
        {
            Play.EnterLevel(0);
            Game.Points = 1234;
            int total = Game.TotalPoints;
            // Standing 6 pixels into the exit while gems are left does not start the win
            // countdown.
            Play.AtExit(6);
            Play.Ticks(2);
            Assert.Equal(0, Game.WinCount);

            Game.GemsLeft = 0;
            Play.Ticks(2);
            // With no gems left the countdown starts; the rule test shows it set to 360 on
            // touching the exit.
            Assert.True(Game.WinCount > 300);
            Play.Ticks(360);
            Assert.Equal(GameState.Overworld, Game.State);
            Assert.True(Overworld.Levels[0].Completed);
            // When the countdown ends the level is marked completed and its 1234 points are added
            // to the total.
            Assert.Equal(total + 1234, Game.TotalPoints);
        }

        [Fact]
        public void G11_ThreeHitsKillAndTheLevelStartsAgainWithALifeLess()
        {
            Play.EnterLevel(0);
            int lives = Game.Lives;
            for (int i = 0; i < 3; i++)
            {
                // Three hits, with the safe counter cleared after each, take all three hearts and
                // kill the player.
                Game.MainChar.Damage();
                Game.MainChar.DamageCount = 0;
            }
            Assert.True(Game.PlayerDead);
            // Within 200 ticks the level restarts with one life less and health back at 3.
            Play.Ticks(200);
            Assert.False(Game.PlayerDead);
            Assert.Equal(lives - 1, Game.Lives);
            Assert.Equal(3, Game.Health);

            Game.Lives = 0;
            // With no lives left a gravestone at the player's feet kills, opens the game over
            // window and 360 ticks later returns to the intro.
            Play.Place("Gravestone", Game.MainChar.X, Game.MainChar.Y + 16);
            Play.Ticks(200);
            Assert.Equal(Window.WindowType.GameOver, Game.CurWindow.Type);
            Assert.Contains("Game Over", Play.Labels(Game.CurWindow));
            Play.Ticks(360);
            Assert.Equal(GameState.Intro, Game.State);

            // A new game after that starts alive.
            Play.EnterLevel(0);
            Play.Ticks(200);
            // After 200 ticks in the level the new game still has its four lives.
            Assert.Equal(4, Game.Lives);
        }

        [Fact]
        public void G12_PPausesTheLevelUntilAKey()
        {
            Play.EnterLevel(0);
            Play.Press(Key.P);
            Assert.Contains("Paused", Play.Labels(Game.CurWindow));
            float x = Game.MainChar.X;
            Play.Hold(Key.RightArrow, 20);
            Assert.Null(Game.CurWindow);
            // The held key closes the pause window and the player does not move during those
            // ticks.
            Assert.Equal(x, Game.MainChar.X);
        }

        [Fact]
        public void G13_SavedGamesLoadBackAndEmptySlotsSaySo()
        {
            Play.NewGame();
            Game.Lives = 7;
            Game.TotalPoints = 4321;
            Overworld.Levels[1].Complete();
            Play.Press(Key.Escape);
            Play.Press(Key.S);
            // S then this digit saves to slot 9, the file Data/Saves/9.sav deleted below.
            Play.Press(Key.Nine);
            Assert.Contains("Saved!", Play.Labels(Game.CurWindow));
            Play.Press(Key.Space);

            // A new game resets the state, so the checks below show what loading restored.
            Play.NewGame();
            Play.Press(Key.Escape);
            Play.Press(Key.L);
            Play.Press(Key.Nine);
            Assert.Contains("Loaded!", Play.Labels(Game.CurWindow));
            Assert.Equal(7, Game.Lives);
            Assert.Equal(4321, Game.TotalPoints);
            Assert.True(Overworld.Levels[1].Completed);

            File.Delete("Data/Saves/9.sav");
            File.Delete("Data/Saves/8.sav");
            Play.Press(Key.Space);
            Play.Press(Key.Escape);
            Play.Press(Key.L);
            Play.Press((Key)56);
            // With both save files gone, loading from the slot of the key pressed ends in the
            // failure label.
            Assert.Contains("Could not load!", Play.Labels(Game.CurWindow));
        }

        [Fact]
        public void G14_FinishingTheCityWinsTheGame()
        {
            Play.EnterLevel(1);
            Game.GemsLeft = 0;
            Play.AtExit(6);
            Play.Ticks(370);
            // Finishing level 1 with no gems left wins the whole game instead of returning to the
            // overworld.
            Assert.Equal(GameState.WonGame, Game.State);
            Assert.Contains("Farewell Admiral Overalls, and good luck!", Play.Labels(Game.CurWindow));
            Play.Press(Key.Space);
            // After the farewell window is closed, 240 ticks bring the game back to the intro.
            Play.Ticks(240);
            Assert.Equal(GameState.Intro, Game.State);
        }
    }
}
