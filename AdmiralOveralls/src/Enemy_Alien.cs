/*
 * Drives a ground enemy that paces back and forth and now and then stops for a 40-tick swing.
 * Update runs the counters down, picks the sprite row and frame from direction and swing state,
 * turns at walls, ledge edges or doors, and moves only while not swinging. MoveCount starts at 25,
 * so the first leg is half the normal 50.
 */
using System;

namespace Admiral_Overalls
{
	class Enemy_Alien : Enemy
	{
		private Facing Dir;
		private float HorSpeed;
		
		private int MoveCount;
		private int WaitCount;
		private int SwingCount;
		
		private Random Rng;
		
		public Enemy_Alien() : base (ENEMY_ALIEN, true)
		{
			//Values overriden by Enemy class: Row, HitDoor, DamageCount
			//Values overriden by Sprite class: Image, ID, X, Y, Name, Frame
			
			HorSpeed = 1.2f;
			Health = 1;
			
			Rng = new Random ();
			// Next(1, 100) returns 1 to 99, so 50 of the 99 values face left.
			int rand = Rng.Next (1, 100);
			if (rand <= 50) {
				Dir = Facing.Left;
			} else {
				Dir = Facing.Right;
			}
			
			MoveCount = 25;
		}
		public override void Update ()
		{
			// The pacing leg only counts down while not swinging, so a swing pauses it.
			if (SwingCount == 0) {
				MoveCount = Math.Max (0, MoveCount - 1);
			}
			WaitCount = Math.Max (0, WaitCount - 1);
			SwingCount = Math.Max (0, SwingCount - 1);
			
			// WaitCount starts at 0, so the first Update starts a swing at once; after that a
			// swing begins every 100 to 159 ticks.
			if (WaitCount == 0) {
				SwingCount = 40;
				WaitCount = Rng.Next (100, 160);
			}
			
			if (MoveCount == 0) {
				if (Dir == Facing.Right) {
					Dir = Facing.Left;
				} else {
					Dir = Facing.Right;
				}
				MoveCount = 50;
			}
			
			//Sprite frame is dependent on the move count
			if (Dir == Facing.Left) {
				Row = 0;
			} else {
				Row = 1;
			}
			
			if (SwingCount > 0) {
				Row += 2;
				// SwingCount is already 40 on the tick a swing starts, giving frame 0; 39 gives
				// 4-3=1, 15 gives 3, and 5 gives 4, which is clamped to 3.
				Frame = 4 - SwingCount / 10;
				Frame = Math.Max (0, Math.Min (3, Frame));
			} else {
				Frame = (MoveCount / 5) % 4;
			}
			
			//Collide with walls
			if (Dir == Facing.Right) {
				// Turns on a wall at body height, no ground under the leading edge at Y+33, or a
				// door touch.
				if (TileEngine.CheckCollision (X + 16 + HorSpeed, Y + 24) || TileEngine.CheckCollision (X + 16 + HorSpeed, Y + 8) || !TileEngine.CheckCollision (X + 16 + HorSpeed, Y + 33, true) || HitDoor) {
					Dir = Facing.Left;
				}
			} else {
				if (TileEngine.CheckCollision (X - HorSpeed, Y + 24) || TileEngine.CheckCollision (X - HorSpeed, Y + 8) || !TileEngine.CheckCollision (X - HorSpeed, Y + 33, true) || HitDoor) {
					Dir = Facing.Right;
				}
			}
			HitDoor = false;
			
			if (SwingCount == 0) {
				if (Dir == Facing.Right) {
					X += HorSpeed;
				} else {
					X -= HorSpeed;
				}
			}
		}
	}
	
}
