/*
 * The program entry point and the shared game state. The constructor sets a 320x240 SDL video
 * mode, loads fonts, images, the overworld and sounds, hooks the keyboard and tick events, and
 * then enters the event loop. Each tick, targeted at 60 per second, clears the screen, runs the
 * update routine for the current State, draws any open Window on top, and flips the buffer. Static
 * fields hold the player's progress and are read and written by other classes. ClearLevel and
 * NewGame reset these fields, and SaveGame and LoadGame store them in one fixed binary order.
 */
using System;
using System.IO;
using System.Drawing;
using SdlDotNet;
using System.Collections.Generic;

namespace Admiral_Overalls
{
	class Game
	{
		/// <summary>
		/// Indexed by the integer value of an SDL key. A key is set on key down and cleared on key
		/// up or by FlushKeyboard.
		/// </summary>
		public static bool[] Keys = new bool[512];
		public static long TickCount = 0;
		
		public static int Points = 0; //points that the player has at the current level
		public static int TotalPoints = 0; //points that the player has in total
		public static int Lives = 4;
		public static int Tomatos = 10;
		public static int Health = 3;
		public static List<string> Items = new List<string>();
		public static bool PlayerDead = false;
		
		private SdlDotNet.Surface screen;
		private SdlDotNet.Surface fullHeart;
		private SdlDotNet.Surface emptyHeart;
		private SdlDotNet.Surface ixmedexLogo;
		private SdlDotNet.Surface titleScreen;
		private SdlDotNet.Surface wongameScreen;
		
		public static GameState State;
		public static Player MainChar;
		
		private static SoundDictionary sndDic = new SoundDictionary();
		/// <summary>
		/// WinCount counts down the ticks after a level win. While it is nonzero, SpriteManager
		/// skips sprite updates and collisions.
		/// </summary>
		public static int WinCount = 0;
		/// <summary>
		/// Stopped is recomputed at the start of every tick. While it is true, SpriteManager skips
		/// sprite Update calls but still draws the sprites.
		/// </summary>
		public static bool Stopped = false;
		public static int IntroCount = 0;
		public static bool AtGameOver = false;
		/// <summary>
		/// WonCount counts down the ticks shown on the won-game screen.
		/// </summary>
		public static int WonCount = 0;
	
		public static SdlDotNet.Font gameFont;
		public static int GemsLeft; //The amount of gems on a level
		public static Music BgMusic;
		public static Window CurWindow;
		
		public static void Main (string[] args)
		{
			TickCount = 0;
			new Game ();
		}

		private Game ()
		{
			State = GameState.Intro;
			IntroCount = 0;
			screen = Video.SetVideoMode (320, 240, Video.BestBitsPerPixel (320, 240, true));
			if (screen == null) {
				Console.WriteLine ("Error: SDL.NET could not be initialized.");
				return;
			}
			Video.WindowCaption = "Admiral Overalls";
			Mouse.ShowCursor = false;
			TileEngine.LoadTiles ();
			
			//Set up events
			Events.KeyboardDown += new KeyboardEventHandler (OnKeyboardDown);
			Events.KeyboardUp += new KeyboardEventHandler (OnKeyboardUp);
			Events.Tick += new TickEventHandler (OnTick);
			Events.TargetFps = 60;
			
			gameFont = new SdlDotNet.Font ("Data\\FreeSans.ttf", 11);
			
			fullHeart = LoadBitmap ("Full_Heart");
			emptyHeart = LoadBitmap ("Empty_Heart");
			
			ixmedexLogo = new Surface ("Data\\Graphics\\IXMEDEX Logo.png");
			titleScreen = new Surface ("Data\\Graphics\\Title Screen.png");
			wongameScreen = new Surface ("Data\\Graphics\\Won Game.png");
			
			//Load overworld stuff
			Overworld.overworldMap = new Surface ("Data\\Maps\\Overworld.png");
			Overworld.LoadOverworld ();
	
			//Load the sounds here
			AddSound ("Hit 1");
			AddSound ("Hit 2");
			AddSound ("Hit 3");
			AddSound ("Die 1");
			AddSound ("Die 2");
			AddSound ("Win 1");
			AddSound ("Win 2");
			AddSound ("Win 3");
			AddSound ("Level Win");
			AddSound ("Collect Gem");
			AddSound ("Collect Fruit");
			AddSound ("Collect Key");
			AddSound ("Collect Tomato");
			AddSound ("Game Over");
			AddSound ("Jump");
			AddSound ("Open Door");
			AddSound ("Shoot");
			AddSound ("Splat 1");
			AddSound ("Splat 2");
			AddSound ("Splat 3");
			AddSound ("Pop");
			
			// Events.Run does not return while the game runs and drives OnTick and the keyboard
			// handlers, so all loading has to happen before this call.
			Events.Run ();
		}
	
		public static void AddSound (string fn)
		{
			sndDic.Add (fn, "Data\\Sounds\\" + fn + ".wav");
		}
	
		public static Surface LoadBitmap (string fn)
		{
			Surface s = new Surface ("Data\\Graphics\\" + fn + ".bmp");
			// Convert matches the surface to the screen format, so this depends on the video mode
			// already being set by the constructor.
			s = s.Convert (Video.Screen, true, false);
			return s;
		}
	
		public void OnKeyboardDown (object Sender, KeyboardEventArgs Ev)
		{
			// On the menu screen with no window open, any key opens the main menu, and that press
			// is not recorded in Keys.
			if (State == GameState.MenuScreen && CurWindow == null) {
				CurWindow = Window.GenerateMainMenu ();
				return;
			}
			
			if (CurWindow != null) {	
				// A close-on-any-key window swallows the press. Closing the win-story window
				// starts the 240-tick countdown of the won-game screen.
				if (CurWindow.CloseOnAnyKey) {
					if (CurWindow.Type == Window.WindowType.WinGame) {
						WonCount = 240;
					}
					
					CurWindow = null;
					return;
				}
				
				// A key sent to a window that takes input is also recorded in Keys below.
				if (CurWindow.GetKeyInput) {
					CurWindow.OnKeyPress(Ev.Key);
				}
				
			}
			
			Keys [(int)Ev.Key] = true;
		
			// Escape opens the main menu in the overworld or in a level when no window is open,
			// and it skips the intro.
			if (Ev.Key == Key.Escape) {
				if (CurWindow == null) {
					if (State == GameState.Overworld || State == GameState.InGame) {
						CurWindow = Window.GenerateMainMenu ();
					}
				}
				if (State == GameState.Intro) {
					State = GameState.MenuScreen;
				}
			}
		
			// P pauses only inside a level with no window open. The pause window closes on any
			// key, and while it is open Stopped freezes the sprites.
			if (State == GameState.InGame && Ev.Key == Key.P && CurWindow == null) {
				CurWindow = new Window (12, 12, 15, 4);
				CurWindow.AddLabel ("Paused", 41, 10, Color.White);
				CurWindow.CloseOnAnyKey = true;
			}
		}
		public void OnKeyboardUp (object Sender, KeyboardEventArgs Ev)
		{
			Keys [(int)Ev.Key] = false;
		}
	
		public static bool CheckKey (Key key)
		{
			return Keys [(int)key];
		}

		public void OnTick (object Sender, TickEventArgs Ev)
		{
			Stopped = false;
			if (CurWindow != null || AtGameOver) {
				Stopped = true;
			}
			TickCount++;
			screen.Fill (Color.Black);
		
			switch (State) {
			case GameState.InGame:
				UpdateGame_InGame ();
				break;
			case GameState.Overworld:
				UpdateGame_Overworld ();
				// The overworld HUD is drawn here. Inside a level, UpdateGame_InGame draws the HUD
				// after the sprites so that it stays on top.
				DrawHUD ();
				break;
			case GameState.Intro:
				UpdateGame_Intro ();
				break;
			case GameState.MenuScreen:
				UpdateGame_MenuScreen ();
				break;
			case GameState.WonGame:
				UpdateGame_Won ();
				break;
			}
			
			if (CurWindow != null) {
				CurWindow.Draw ();
				// An expired window is removed after its last draw. An expired game-over window
				// sends the game back to the start of the intro.
				if (CurWindow.Expired) {
					if (CurWindow.Type == Window.WindowType.GameOver) {
						State = GameState.Intro;
						IntroCount = 0;
					}
					CurWindow = null;
				}
			}
			
			screen.Flip ();
		}
	
		private void DrawHUD ()
		{
			//Blank out the area at the bottom of the screen
			screen.DrawFilledBox (new System.Drawing.Rectangle (0, 225, 320, 15), Color.Black);
		
			Surface pointsText = gameFont.Render ("Points: ", Color.White);
			int points;
			// The overworld shows the banked total, and a level shows only the points earned in
			// that level.
			if (State == GameState.Overworld) {
				points = TotalPoints;
			} else {
				points = Points;
			}
			Surface pointsNum = gameFont.Render (points.ToString (), Color.Lime);
			screen.Blit (pointsText, new Point (10, 224));
			screen.Blit (pointsNum, new Point (50, 224));
		
			//Show lives
			Surface livesText = gameFont.Render ("x  " + Lives, Color.White); 
			screen.Blit (livesText, new Point (290, 224));
			screen.Blit (SpriteManager.ImageList ["AO"], new Point (270, 222), new Rectangle (0, 0, 16, 16));
			
			//Show tomatos
			Surface tomatosText = gameFont.Render ("x  " + Tomatos, Color.White);
			screen.Blit (tomatosText, new Point (200, 224));
			screen.Blit (SpriteManager.ImageList ["Tomato"], new Point (180, 224), new Rectangle (0, 0, 16, 16));
			
			//Show health
			for (int i = 1; i <= 3; i++) {
				if (Health >= i) {
					screen.Blit (fullHeart, new Point (80 + 19 * i, 225));
				} else {
					screen.Blit (emptyHeart, new Point (80 + 19 * i, 225));
				}
			}
			
			//Show collected items
			for (int i = 0; i < Items.Count; i++) {
				// Item icons run along the top-left corner, 19 pixels apart, each looked up in
				// ImageList by the item's name.
				screen.Blit (SpriteManager.ImageList [Items [i]], new Point (5 + 19 * i, 5));
			}
			
			//Show if all gems have been collected of not
			if (GemsLeft == 0 && State == GameState.InGame) {
				gameFont.Bold = true;
				screen.Blit (gameFont.Render ("All gems collected!", Color.Yellow), new Point (200, 5));
				gameFont.Bold = false;
			}
		}

		//Sound may be buggy!
		public static void PlaySound (string fn)
		{
			// Unknown sound names are logged and ignored.
			if (!sndDic.Contains (fn)) {
				Console.WriteLine ("Sound \"" + fn + "\" not found!");
				return;
			}
			// Errors during playback are swallowed, and the "Played" message is printed whether or
			// not playback succeeded.
			try {
				sndDic [fn].Volume = 75;
				sndDic [fn].Play ();
			} catch (Exception) {}
			Console.WriteLine ("Played sound \"" + fn + "\".");
		}
	
		public void UpdateGame_InGame ()
		{
			// Death is called on every in-game tick where Health is 0 or less and PlayerDead is
			// false.
			if (Health <= 0 && !PlayerDead) {
				MainChar.Death ();
			}
		
			// WinCount counts down here. At 90 it plays a random sound, Win 1, Win 2 or Win 3,
			// from Next(3) + 1. At 1 it either ends the game, on the City map, or clears the level
			// and returns to the overworld.
			if (WinCount > 0) {
				WinCount--;
				if (WinCount == 90) {
					Random rng = new Random ();
					int num = rng.Next (3) + 1;
					PlaySound ("Win " + num);
				}
			
				if (WinCount == 1) {
					if (TileEngine.FilePath == "City") {
						State = GameState.WonGame;
						CurWindow = Window.GenerateWinStory ();
						return;
					}
					ClearLevel (true);
				}
			}
		
			if (!PlayerDead) {
				// The camera centres on the player and is clamped so the view stays on the map.
				// For a map 40 tiles wide, X stays within 160..480. The lower bound for Y allows
				// 15 extra pixels for the HUD strip.
				TileEngine.X = (int)MainChar.X;
				TileEngine.Y = (int)MainChar.Y;
				TileEngine.X = Math.Max (Video.Screen.Width / 2, Math.Min (TileEngine.X, TileEngine.Width * 16 - Video.Screen.Width / 2));
				TileEngine.Y = Math.Max (Video.Screen.Height / 2, Math.Min (TileEngine.Y, TileEngine.Height * 16 - Video.Screen.Height / 2 + 15));
				SpriteManager.X = TileEngine.X;
				SpriteManager.Y = TileEngine.Y;
			}
		
			TileEngine.Draw ();
			SpriteManager.Update ();
			DrawHUD ();
		}
		//Called everytime when in the overworld
		public void UpdateGame_Overworld ()
		{
			Overworld.Draw ();
			// Space enters the level under the cursor. The keyboard is flushed so that the Space
			// still held down is not read as input inside the level.
			if (CheckKey (Key.Space)) {
				if (Overworld.CurLevel != null) {
					State = GameState.InGame;
					TileEngine.LoadFromFile (Overworld.CurLevel.MapName);
					FlushKeyboard ();
				}
			}
		}
		//Clears the current level, whether to win or die.
		public static void ClearLevel (bool completed)
		{
			// WinCount is left at 1. The next level's first in-game tick counts it down to 0
			// before the sprites update, without reaching the == 1 branch.
			WinCount = 1;
			PlayerDead = false;
			Health = 3;
			Items.Clear ();
			// Points are banked only when the level is completed. On death they are discarded,
			// because Points is set to 0 below.
			if (completed) { //add the points here
				TotalPoints += Points;
				if (Overworld.CurLevel != null) {
					Overworld.CurLevel.Complete ();
				}
			}
			State = GameState.Overworld;
			// Failures while fading out the music are ignored.
			try {
				Music.Fadeout (2000);
			} catch (Exception) {}
			Points = 0;
			GemsLeft = 0;
		}
		//Reset the game (happens after game over)
		public static void NewGame ()
		{
			State = GameState.Overworld;
			
			//Load overworld stuff
			Overworld.LoadOverworld ();
			// After a game over, the overworld reloads and the cursor returns to (20, 20), with
			// lives, tomatoes, health and points reset.
			Overworld.overworldLoc = new Point (20, 20);
			
			try {
				Music.Fadeout (1000);
			} catch (Exception) {}
			Points = 0;
			TotalPoints = 0;
			Health = 3;
			Lives = 4;
			Tomatos = 10;
			PlayerDead = false;
			Items.Clear ();
		}
		//Sets all keys to false
		public static void FlushKeyboard ()
		{
			for (int i = 0; i < Keys.Length; i++) {
				Keys [i] = false;
			}
		}
		public void UpdateGame_Intro ()
		{
			// The intro timeline: during ticks 0-119 the logo slides in from the top-left (at tick
			// 60 it is at (-160, -120)), during 120-179 it holds, and during 180-299 it slides out
			// toward the bottom-right. From tick 300 the title screen zooms in.
			IntroCount++;
			//Show IXMEDEX logo
			if (IntroCount < 300) {
								
				if (IntroCount < 120) {
					//From the top left corner to the middle
					int x2 = (int)(-320f + (320f / 120f) * IntroCount);
					int y2 = (int)(-240f + (240f / 120f) * IntroCount);
					screen.Blit (ixmedexLogo, new Point (x2, y2));
				} else if (IntroCount < 180) { //wait 60 frames         
					screen.Blit (ixmedexLogo, new Point (0, 0));
				} else if (IntroCount < 300) {
					int tempCount = IntroCount - 180;
					int x2 = (int)((320f / 120f) * (tempCount));
					int y2 = (int)((240f / 120f) * (tempCount));
					screen.Blit (ixmedexLogo, new Point (x2, y2));
				}
			} else { //show the rest of the intros here
				// The zoom starts at 10/180. At tick 300 the scale is about 0.056 and the image is
				// drawn at (151, 113), centred. The scale reaches 1.0 at tick 470.
				float tempCount = IntroCount - 300 + 10;
				float zoomFactor = tempCount / 180f;
				
				Surface titleTempSurface = titleScreen.CreateScaledSurface (zoomFactor);
				screen.Blit (titleTempSurface, new Point ((int)(160 - 160 * zoomFactor), (int)(120 - 120 * zoomFactor)));
			}
			
			//after zooming in on the title screen, show the main menu stuff
			if (IntroCount == 480) {
				State = GameState.MenuScreen;
			}
		}
		public void UpdateGame_MenuScreen () {
			screen.Blit (titleScreen, new Point (0, 0));
		}
		
		public static void SaveGame (int slot) {
			//Create directory if not existent
			string dir = Path.Combine ("Data", "Saves");
			if (!Directory.Exists (dir)) {
				Directory.CreateDirectory (dir);
			}
			
			string path = Path.Combine (dir, slot + ".sav");
			// Any old file is deleted first, because FileMode.CreateNew fails if the file exists.
			if (File.Exists (path)) {
				File.Delete (path);
			}
			
			BinaryWriter sw = new BinaryWriter (new FileStream (path, FileMode.CreateNew));
			sw.Write (Lives);
			sw.Write (TotalPoints);
			sw.Write (Tomatos);
			sw.Write (Overworld.overworldLoc.X);
			sw.Write (Overworld.overworldLoc.Y);
			sw.Write (Overworld.Levels.Count);
			
			for (int i = 0; i < Overworld.Levels.Count; i++) {
				sw.Write (Overworld.Levels [i].Completed);
			}
			sw.Close ();
		}
		
		public static bool LoadGame (int slot)
		{
			try {
				using (FileStream fs = new FileStream ("Data\\Saves\\" + slot + ".sav", FileMode.Open)) {
					BinaryReader sr = new BinaryReader (fs);
					Lives = sr.ReadInt32 ();
					TotalPoints = sr.ReadInt32 ();
					Tomatos = sr.ReadInt32 ();
					int xOv = sr.ReadInt32 ();
					int yOv = sr.ReadInt32 ();
					Overworld.overworldLoc = new Point (xOv, yOv);
				
					int levelCount = sr.ReadInt32 ();
					// Only as many completion flags as both the file and the current overworld
					// hold are read. Extra flags in the file are ignored.
					for (int i = 0; i < Math.Min (levelCount, Overworld.Levels.Count); i++) {
						OverworldLevel level = Overworld.Levels [i];
						level.Completed = sr.ReadBoolean ();
						if (level.Completed)
							level.Complete ();
					}
				
					sr.Close ();
					return true;
				}
			} catch (Exception e) {
				Console.WriteLine (e.ToString ());
				return false;
			}
		}
		public void UpdateGame_Won ()
		{
			screen.Blit (wongameScreen, new Point (0, 0));
			
			// WonCount starts at 240 when the win story is closed. At 120 it plays Win 2, and at 1
			// the game returns to the intro.
			WonCount--;
			if (WonCount == 120) {
				PlaySound ("Win 2");
			}
			if (WonCount == 1) {
				State = GameState.Intro;
				IntroCount = 0;
			}
		}
	}
}
