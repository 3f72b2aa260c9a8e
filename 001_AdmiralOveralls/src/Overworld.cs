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
		public static List<OverworldLevel> Levels;
		public static OverworldLevel CurLevel;
		public static void LoadOverworld()
		{
			Levels = new List<OverworldLevel>();
			StreamReader fp = new StreamReader("Data\\Maps\\Overworld.txt");
			string temp;
			while((temp = fp.ReadLine()) != null)
			{
				OverworldLevel tempLevel = new OverworldLevel();
				tempLevel.Completed = false;
				tempLevel.Location.X = int.Parse(temp.Substring(0, 4));
				tempLevel.Location.Y = int.Parse(temp.Substring(5, 4));
				
				int imgNum = int.Parse(temp.Substring(10, 1));
				
				string imgName = "";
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
				
				tempLevel.Image = new Surface("Data\\Graphics\\" + imgName + ".bmp");
				tempLevel.Image.TransparentColor = Color.Fuchsia;
				tempLevel.MapName = temp.Substring(12);
				Levels.Add(tempLevel);
				Console.WriteLine("Added overworld level \"" + tempLevel.MapName + "\".");
			}
			fp.Close();
		}
		public static void Draw()
		{
			CurLevel = null;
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
			screenLoc.X = Math.Max(0, Math.Min(overworldMap.Width - 320, screenLoc.X));
			screenLoc.Y = Math.Max(0, Math.Min(overworldMap.Height - 240, screenLoc.Y));
			// blit the background
			Video.Screen.Blit(overworldMap, new Point(0, 0), new Rectangle(screenLoc.X, screenLoc.Y, 320, 240));
			// blit the levels
			foreach(OverworldLevel dood in Levels)
			{
				if(!dood.Completed)
				{
					// check collision with current level
					Rectangle octBounds = new Rectangle(overworldLoc, new Size(16, 16));
					Rectangle lvlBounds = new Rectangle(dood.Location, new Size(32, 32));
					if(octBounds.IntersectsWith(lvlBounds))
					{
						CurLevel = dood;
					}
					lvlBounds.Inflate(-10, -10);
					if(octBounds.IntersectsWith(lvlBounds))
					{
						overworldLoc = oldLoc;
					}
				}
				Point dLoc = screenLoc;
				dLoc.X = dood.Location.X - screenLoc.X;
				dLoc.Y = dood.Location.Y - screenLoc.Y;
				Video.Screen.Blit(dood.Image, dLoc);
				if(CurLevel == dood)
				{
					Rectangle outline = new Rectangle(dLoc, new Size(32, 32));
					outline.Inflate(-4, -4);
					Video.Screen.DrawBox(outline, Color.Red);
				}
			}
			// blit the player
			screenLoc.X = overworldLoc.X - screenLoc.X;
			screenLoc.Y = overworldLoc.Y - screenLoc.Y;
			Video.Screen.Blit(SpriteManager.ImageList["AO"], screenLoc, new Rectangle(0, 0, 16, 16));
		}
	}
}
