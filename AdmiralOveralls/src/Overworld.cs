/*
 * Runs the overworld map screen, where the player walks between level markers and picks one to
 * enter. LoadOverworld must run first: it fills Levels from a fixed-column text file and loads
 * each marker's image. Draw is called once per frame and does all the work in one pass. It moves
 * the player from the arrow keys and undoes any step that hits a black pixel on overworldMap or
 * the solid core of an uncompleted marker. It scrolls a 320x240 view, draws the markers, and
 * leaves CurLevel set to the marker the player overlaps, or null.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using SdlDotNet;

namespace Admiral_Overalls
{
	class Overworld
	{
		public static Surface overworldMap;
		public static Point overworldLoc;
		/// <summary>
		/// Filled only by LoadOverworld, so Draw fails with a null list if it runs first.
		/// </summary>
		public static List<OverworldLevel> Levels;
		/// <summary>
		/// Draw clears this at the start of every frame and sets it again only on overlap, so it is
		/// never left over from an earlier frame.
		/// </summary>
		public static OverworldLevel CurLevel;
		public static void LoadOverworld()
		{
			Levels = new List<OverworldLevel>();
			StreamReader fp = new StreamReader("Data\\Maps\\Overworld.txt");
			string line;
			while((line = fp.ReadLine()) != null)
			{
				OverworldLevel level = new OverworldLevel();
				level.Completed = false;
				// Each line uses fixed columns: four digits of X, a separator, four digits of Y, a
				// separator, one image digit, a separator, then the map name to the end of the
				// line.
				level.Location.X = int.Parse(line.Substring(0, 4));
				level.Location.Y = int.Parse(line.Substring(5, 4));
				
				int imgNum = int.Parse(line.Substring(10, 1));
				
				string imgName = "";
				// Any digit outside 0 to 6 falls back to the normal marker image.
				switch(imgNum)
				{
					case 0:
						imgName = "Lvl_Normal"; break;
					case 1:
						imgName = "Lvl_Tower"; break;
					case 2:
						imgName = "Lvl_Tower2"; break;
					case 3:
						imgName = "Lvl_Volcano"; break;
					case 4:
						imgName = "Lvl_Tree"; break;
					case 5:
						imgName = "Lvl_Stones"; break;
					case 6:
						imgName = "Lvl_Mountain"; break;
					default:
						imgName = "Lvl_Normal"; break;
				}
				
				level.Image = new Surface("Data\\Graphics\\" + imgName + ".bmp");
				level.Image.TransparentColor = Color.Fuchsia;
				level.MapName = line.Substring(12);
				Levels.Add(level);
				Console.WriteLine("Added overworld level \"" + level.MapName + "\".");
			}
			fp.Close();
		}
		public static void Draw()
		{
			CurLevel = null;
			// Kept so that a wall or a marker core can undo this frame's step.
			Point oldLoc = overworldLoc;
			// ignore input while stopped
			if(!Game.Stopped)
			{
				if(Game.CheckKey(Key.RightArrow))
				{
					overworldLoc.Offset(1, 0);
				}
				if(Game.CheckKey(Key.LeftArrow))
				{
					overworldLoc.Offset(-1, 0);
				}
				if(Game.CheckKey(Key.DownArrow))
				{
					overworldLoc.Offset(0, 1);
				}
				if(Game.CheckKey(Key.UpArrow))
				{
					overworldLoc.Offset(0, -1);
				}
			}
			// check the bounding box
			overworldMap.Lock();
			for(int y = 0; y < 10; y++)
			{
				for(int x = 0; x < 10; x++)
				{
					// Tests a 10x10 pixel patch offset by (3,7) from the player's corner against
					// the map. Any opaque black pixel in it counts as a wall.
					Color col = overworldMap.GetPixel(overworldLoc.X + x + 3, overworldLoc.Y + y + 7);
					if(col == Color.FromArgb(255, 0, 0, 0))
					{
						overworldLoc = oldLoc;
						break;
					}
				}
			}
			overworldMap.Unlock();
			// define the screen position
			Point screenLoc = overworldLoc;
			screenLoc.Offset(-160, -120);
			// Centres the view on the player, then clamps it so it never shows past the map edge.
			// For example, a player at X 100 gives 100-160 = -60, which clamps to 0.
			screenLoc.X = Math.Max(0, Math.Min(overworldMap.Width - 320, screenLoc.X));
			screenLoc.Y = Math.Max(0, Math.Min(overworldMap.Height - 240, screenLoc.Y));
			// blit the background
			Video.Screen.Blit(overworldMap, new Point(0, 0), new Rectangle(screenLoc.X, screenLoc.Y, 320, 240));
			// blit the levels
			foreach(OverworldLevel level in Levels)
			{
				if(!level.Completed)
				{
					// check collision with current level
					Rectangle playerBounds = new Rectangle(overworldLoc, new Size(16, 16));
					// A 16x16 player box that touches the 32x32 marker makes it the current level.
					Rectangle lvlBounds = new Rectangle(level.Location, new Size(32, 32));
					if(playerBounds.IntersectsWith(lvlBounds))
					{
						CurLevel = level;
					}
					// Shrinks the marker to its central 12x12 core, for example (110,110) to
					// (122,122) for a marker at (100,100). Walking into that core is blocked, so
					// the player can stand on the marker's edge without passing through.
					lvlBounds.Inflate(-10, -10);
					if(playerBounds.IntersectsWith(lvlBounds))
					{
						overworldLoc = oldLoc;
					}
				}
				Point levelLoc = screenLoc;
				// Converts the marker's map position to a screen position by subtracting the view
				// origin.
				levelLoc.X = level.Location.X - screenLoc.X;
				levelLoc.Y = level.Location.Y - screenLoc.Y;
				Video.Screen.Blit(level.Image, levelLoc);
				if(CurLevel == level)
				{
					Rectangle outline = new Rectangle(levelLoc, new Size(32, 32));
					// Draws the highlight box 4 pixels inside the marker on each side, as a 24x24
					// box.
					outline.Inflate(-4, -4);
					Video.Screen.DrawBox(outline, Color.Red);
				}
			}
			// blit the player
			screenLoc.X = overworldLoc.X - screenLoc.X;
			screenLoc.Y = overworldLoc.Y - screenLoc.Y;
			// Draws only the first 16x16 cell of the AO sprite sheet.
			Video.Screen.Blit(SpriteManager.ImageList["AO"], screenLoc, new Rectangle(0, 0, 16, 16));
		}
	}
}
