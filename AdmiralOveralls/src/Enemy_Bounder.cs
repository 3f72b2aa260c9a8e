/*
 * Drives a hopping enemy that rests for JumpDelay ticks after each landing, then jumps with its
 * type's JumpPower while moving sideways. It bounces off ceilings and turns at walls or doors. The
 * three types trade jump height, speed and rest time. OnGround means the next active tick starts a
 * jump. JumpCount is the rest timer set on landing.
 */
using System;

namespace Admiral_Overalls
{
	public enum BounderState
	{
		OnGround,
		Bounding
	}
	public enum BounderType
	{
		Green,
		Blue,
		Red
	}
	
	class Enemy_Bounder: Enemy
	{
		private Facing Dir;
		private BounderState State;
		private BounderType Type;
		private float Yv;
		
		//The values below depend on which type it is
		private float JumpPower;
		private float HorSpeed;
		/// <summary>
		/// JumpCount starts at 0, so the first Update jumps at once.
		/// </summary>
		private int JumpCount;
		private int JumpDelay;
		public Enemy_Bounder (BounderType bt) : base (ENEMY_BOUNDER, true)
		{
			//Values overriden by base class Enemy: Row, HitDoor, DamageCount, Health
			//Values overriden by base class Sprite: Image, ID, X, Y, Name, Frame
			
			Type = bt;
			switch (bt) {
			case BounderType.Green:
				JumpPower = -1.6f;
				HorSpeed = 1.4f;
				JumpDelay = 10;
				Health = 1;
				break;
			case BounderType.Blue:
				JumpPower = -1.2f;
				HorSpeed = 2.6f;
				JumpDelay = 45;
				Health = 1;
				Image = SpriteManager.ImageList ["Blue Bounder"];
				break;
			case BounderType.Red:
				JumpPower = -2.7f;
				HorSpeed = 0.5f;
				JumpDelay = 5;
				Health = 1;
				Image = SpriteManager.ImageList ["Red Bounder"];
				break;
			}
			Yv = 0;
			
			Random randomizer = new Random ();
			
			// Next(2) gives 0 or 1, an even split between the directions.
			int rng = randomizer.Next (2);
			if (rng == 1) {
				Dir = Facing.Left;
			} else {
				Dir = Facing.Right;
			}
			
			State = BounderState.OnGround;
			
		}
		public override void Update ()
		{
			if (Dir == Facing.Left) {
				Row = 0;
			} else {
				Row = 1;
			}
			
			JumpCount = Math.Max (0, JumpCount - 1);
			
			// While resting, return early, so there is no gravity, movement or wall check.
			if (JumpCount > 0) {
				Frame = 0;
				return;
			}
			
			if (State == BounderState.OnGround) {
				// Negative Yv is upward. With gravity of .085 per tick, a green bounder's -1.6
				// rises for about 19 ticks.
				Yv = JumpPower;
				State = BounderState.Bounding;
				Frame = 1;
			}
			
			//Gravity
			Yv += .085f;
			
			// Caps fall speed at 3 per tick.
			if (Yv > 3) {
				Yv = 3;
			}
			if (Yv > 0) {
				// Probes the floor below the feet at two points inset 4 px from each side. Landing
				// zeroes Yv before the move, so it stops above the floor and starts the rest
				// timer.
				if (TileEngine.CheckCollision (X + 4, Y + 15 + Yv, true) || TileEngine.CheckCollision (X + 16 - 4, Y + 15 + Yv, true)) {
					Yv = 0;
					State = BounderState.OnGround;
					JumpCount = JumpDelay;
				}
			}
			if (Yv < 0) {
				// On a ceiling hit, the speed is reversed at 75% and applied here and again below.
				// For example, -1.2 becomes 0.9, so the bounder moves 1.8 px down that tick.
				if (TileEngine.CheckCollision (X, Y + 6 + Yv) || TileEngine.CheckCollision (X + 16, Y + 6 + Yv)) {
					Yv = -(Yv * .75f);
					Y += Yv;
				}
			}
			Y += Yv;
			
			if (Dir == Facing.Right) {
				//Collide with walls / doors
				if (TileEngine.CheckCollision (X + 16 + HorSpeed, Y + 5) || TileEngine.CheckCollision (X + 16 + HorSpeed, Y + 16) || HitDoor) {
					Dir = Facing.Left;
				}
			} else {
				//Collide with walls / doors
				if (TileEngine.CheckCollision (X - HorSpeed, Y + 5) || TileEngine.CheckCollision (X - HorSpeed, Y + 16) || HitDoor) {
					Dir = Facing.Right;
				}
			}
			// Cleared each tick so one door touch turns it only once.
			HitDoor = false;
			
			if (Dir == Facing.Right) {
				X += HorSpeed;
			} else {
				X -= HorSpeed;
			}
			
		}
	}

	
	
}
