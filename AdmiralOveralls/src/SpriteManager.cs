/*
 * Holds the loaded images, the sprite definitions read from Sprites.txt at first use, and the list
 * of live sprites. AddSprite and RemoveSprite only queue sprites, and Update applies the queues at
 * its start and end. This way sprites can spawn or be removed during the update without changing
 * the list being enumerated. For each sprite, Update runs the sprite logic, refreshes its bounding
 * box, checks collisions against every other sprite, and draws it.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using SdlDotNet;

namespace Admiral_Overalls
{
	class SpriteManager
	{
		public static Dictionary<string, Surface> ImageList;
		static List<Sprite> SpriteList;
		static List<Sprite> DeadList;
		static List<Sprite> AddList;
		static List<Sprite> SpriteDefs;
		public static int X, Y;
		static SpriteManager()
		{
			SpriteList = new List<Sprite>();
			SpriteDefs = new List<Sprite>();
			DeadList = new List<Sprite>();
			AddList = new List<Sprite>();
			ImageList = new Dictionary<string, Surface>();
			X = Y = 0;
			// Load sprite definitions
			System.IO.StreamReader fp = new System.IO.StreamReader("Data\\Graphics\\Sprites.txt");
			string line;
			while((line = fp.ReadLine()) != null)
			{
				AddImage(line.Substring(9), true);
				int frameWidth = int.Parse(line.Substring(3, 2));
				int frameHeight = int.Parse(line.Substring(6, 2));
				byte ID = byte.Parse(line.Substring(0, 2));
				AddSpriteDef(line.Substring(9), frameWidth, frameHeight, ID);
			}
			fp.Close();
		}
		public static bool AddImage(string name, bool alpha)
		{
			Surface image = Game.LoadBitmap(name);
			if(image == null)
			{
				return false;
			}
			image = image.Convert(Video.Screen, true, false);
			// Fuchsia pixels are drawn as transparent.
			image.TransparentColor = Color.Fuchsia;
			ImageList[name] = image;
			return true;
		}
		public static void AddSpriteDef(string name, int fw, int fh, byte id)
		{
			Sprite def = new Sprite(-1, false);
			def.Image = ImageList[name];
			def.Name = name;
			def.Row = 0;
			def.Frame = 0;
			def.FrameHeight = fh;
			def.FrameWidth = fw;
			Console.WriteLine("Sprite '" + name + "' is ID #" + id + " (" + SpriteDefs.Count + ")");
			def.ID = id;
			// The frame and row counts come from the image size. A 64-pixel-wide sheet with
			// 16-pixel frames has 4 frames.
			def.NumFrames = def.Image.Width / fw;
			def.NumRows = def.Image.Height / fh;
			SpriteDefs.Add(def);
		}
		public static void AddSprite(Sprite sprite)
		{
			AddList.Add(sprite);
		}
		public static void RemoveSprite(Sprite sprite)
		{
			DeadList.Add(sprite);
		}
		public static void Update()
		{
			// add new sprites
			foreach(Sprite sprite in AddList)
			{
				SpriteList.Add(sprite);
			}
			AddList.Clear();
			// update all sprites
			foreach(Sprite sprite in SpriteList)
			{
				// Dead sprites are skipped but stay in the list until a RemoveSprite call queues
				// them.
				if(sprite.Dead)
				{
					continue;
				}
				// keep track of x and y positions for lastX and lastY
				sprite.lastX = sprite.X;
				sprite.lastY = sprite.Y;
				// update the sprite
				if(Game.WinCount == 0 && !Game.Stopped)
				{
					sprite.Update();
				}
				// update collision boxes
				sprite.BoundingBox.X = (int)sprite.X;
				sprite.BoundingBox.Y = (int)sprite.Y;
				sprite.BoundingBox.Width = sprite.FrameWidth;
				sprite.BoundingBox.Height = sprite.FrameHeight;
				// see if the sprite needs collisions
				if(sprite.DoCollisions && Game.WinCount == 0)
				{
					// Every ordered pair is tested, so both sprites of an overlapping pair get
					// OnCollision, each during its own pass. The other sprite's box is refreshed
					// here because that sprite may not have been processed yet this tick.
					foreach(Sprite sprite2 in SpriteList)
					{
						// inner collision loop
						if(sprite2 != sprite && !sprite2.Dead && sprite2.DoCollisions)
						{
							sprite2.BoundingBox.X = (int)sprite2.X;
							sprite2.BoundingBox.Y = (int)sprite2.Y;
							sprite2.BoundingBox.Width = sprite2.FrameWidth;
							sprite2.BoundingBox.Height = sprite2.FrameHeight;
							if(sprite.BoundingBox.IntersectsWith(sprite2.BoundingBox))
							{
								sprite.OnCollision(sprite2);
							}
						}
					}
				}
				// draw the sprite
				sprite.Draw();
			}
			// remove dead sprites
			foreach(Sprite sprite in DeadList)
			{
				SpriteList.Remove(sprite);
			}
			DeadList.Clear();
		}
		public static void Clear()
		{
			foreach(Sprite sprite in SpriteList)
			{
				// Clear calls Kill on each sprite and does not empty SpriteList itself.
				sprite.Kill();
			}
		}
		public static Sprite GetDefByIndex(int index)
		{
			if(index < 0 || index >= SpriteDefs.Count)
			{
				return null;
			}
			return SpriteDefs[index];
		}
		public static Sprite GetDefByID(byte id)
		{
			// A linear search that returns the first definition with a matching ID, or null if
			// there is none.
			foreach(Sprite sprite in SpriteDefs)
			{
				if(sprite.ID == id)
				{
					return sprite;
				}
			}
			return null;
		}
	}
}
