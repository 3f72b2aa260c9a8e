/*
 * Drives a flying enemy that flaps between two frames and shuttles sideways, turning at walls or
 * doors. The Mad type is faster, has its own image and drops tomatoes straight down on a reload
 * timer.
 */
using System;

namespace Admiral_Overalls
{
	public enum BatType
	{
		Normal,
		Mad
	}
	
	class Enemy_Bat: Enemy
	{
		private Facing Dir;
		private BatType Type;
		private float HorSpeed;
		private int ReloadCount;
		
		public Enemy_Bat (BatType bt) : base (ENEMY_BAT, true)
		{
			//Values overriden by Enemy class: Row, HitDoor, DamageCount
			//Values overriden by Sprite class: Image, ID, X, Y, Name, Frame
			
			Type = bt;
			switch (Type) {
			case BatType.Normal:
				HorSpeed = 1.1f;
				Health = 1;
				break;
			case BatType.Mad:
				HorSpeed = 1.4f;
				Health = 1;
				Image = SpriteManager.ImageList ["Mad Bat"];
				break;
			}
			
			Random r = new Random ();
			int rand = r.Next (1, 100);
			if (rand <= 50) {
				Dir = Facing.Left;
			} else {
				Dir = Facing.Right;
			}
			
			// The random start of 0 to 59 ticks staggers the first shots.
			ReloadCount = r.Next (0, 60);
		}
		public override void Update ()
		{
			ReloadCount = Math.Max (0, ReloadCount - 1);
			if (ReloadCount == 0 && Type == BatType.Mad) {
				// pf is false, so the tomato hurts the player and passes over enemies.
				Tomato.Fire (X, Y + 16, Facing.Down, false);
				// The next delay is 90 to 129 ticks, from a generator seeded with the truncated X.
				Random r = new Random ((int)X);
				ReloadCount = r.Next (90, 130);
			}
			
			// The frame toggles every 10 ticks of the shared game tick count.
			if (Game.TickCount % 10 == 0) {
				if (Frame == 0) {
					Frame = 1;
				} else {
					Frame = 0;
				}
			}
			
			if (Dir == Facing.Right) {
				if (TileEngine.CheckCollision (X + 16 + HorSpeed, Y + 8) || HitDoor) {
					Dir = Facing.Left;
				}
			} else {
				if (TileEngine.CheckCollision (X - HorSpeed, Y + 8) || HitDoor) {
					Dir = Facing.Right;
				}
			}			
			
			// Cleared each tick so one door touch turns the bat only once.
			HitDoor = false;
			if (Dir == Facing.Right) {
				X += HorSpeed;
			} else {
				X -= HorSpeed;
			}
		}
	}
}
