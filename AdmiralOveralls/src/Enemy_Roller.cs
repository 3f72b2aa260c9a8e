/*
 * A rolling enemy that alternates between a rolling phase and a waiting phase, each of random
 * length. While rolling it turns around at walls, ledges and doors. Yellow and Blue rollers differ
 * in speed, and Blue rollers have phases twice as long. Update drives all of this from two
 * countdown counters that it decrements once per call.
 */
using System;

namespace Admiral_Overalls
{
	public enum RollerState
	{
		Rolling,
		Waiting
	}
	public enum RollerType
	{
		Yellow,
		Blue
	}
	
	class Enemy_Roller : Enemy
	{
		private Facing Dir;
		private RollerType Type;
		private RollerState State;
		private float HorSpeed;
		private int MoveCount;
		private int WaitCount;
		private Random Rng;
		
		public Enemy_Roller(RollerType type) : base (ENEMY_ROLLER, true)
		{
			//Values overriden by Enemy class: Row, HitDoor, DamageCount
			//Values overriden by Sprite class: Image, ID, X, Y, Name, Frame
			
			Type = type;
			switch (Type) {
			case RollerType.Yellow:
				HorSpeed = 1.4f;
				Health = 1;
				break;
			case RollerType.Blue:
				HorSpeed = 2.6f;
				Health = 1;
				Image = SpriteManager.ImageList ["Blue Roller"];
				break;
			}
			
			Rng = new Random ();
			// Next(1, 100) gives 1 to 99, so 50 of the 99 values start the roller facing left and
			// 49 start it facing right.
			int rand = Rng.Next (1, 100);
			if (rand <= 50) {
				Dir = Facing.Left;
			} else {
				Dir = Facing.Right;
			}
			
			// Starting in Waiting with WaitCount at 0 makes the first Update switch straight to
			// Rolling.
			State = RollerState.Waiting;
		}
		public override void Update ()
		{
			if (Dir == Facing.Right) {
				Row = 0;
			} else {
				Row = 1;
			}
			
			// The counters are clamped at 0. A phase ends on the first update where its counter is
			// 0, and the counter of the other phase simply stays at 0.
			MoveCount = Math.Max (0, MoveCount - 1);
			WaitCount = Math.Max (0, WaitCount - 1);
			
			if (State == RollerState.Waiting && WaitCount == 0) {
				State = RollerState.Rolling;
				// Rolling lasts 60 to 179 updates, doubled for Blue. For example, a draw of 100
				// makes a Blue roller roll for 200 updates.
				MoveCount = Rng.Next (60, 180);
				if (Type == RollerType.Blue) {
					MoveCount = MoveCount * 2;
				}
			}
			
			if (State == RollerState.Rolling && MoveCount == 0) {
				State = RollerState.Waiting;
				// Waiting lasts 30 to 119 updates, doubled for Blue. MoveCount was just set to at
				// least 60, so the Waiting-to-Rolling switch above can never be undone in the same
				// update.
				WaitCount = Rng.Next (30, 120);
				if (Type == RollerType.Blue) {
					WaitCount = WaitCount * 2;
				}
			}
			
			if (State == RollerState.Rolling) {
				// MoveCount drops by one per update, so the frame advances every sixth rolling
				// update and cycles 0, 1, 2, 3.
				if (MoveCount % 6 == 0) {
					Frame++;
					if (Frame > 3) {
						Frame = 0;
					}
				}
				
				if (Dir == Facing.Right) {
					//Collide with walls / doors
					if (TileEngine.CheckCollision (X + 16 + HorSpeed, Y + 8) || !TileEngine.CheckCollision (X + 16 + HorSpeed, Y + 17, true) || HitDoor) {
						Dir = Facing.Left;
					}
				} else {
					//Collide with walls / doors
					if (TileEngine.CheckCollision (X - HorSpeed, Y + 8) || !TileEngine.CheckCollision (X - HorSpeed, Y + 17, true) || HitDoor) {
						Dir = Facing.Right;
					}
				}
				// HitDoor is only consumed here, while rolling. A door contact during Waiting
				// stays set until the roller next rolls.
				HitDoor = false;
				
				if (Dir == Facing.Right) {
					X += HorSpeed;
				} else {
					X -= HorSpeed;
				}
			}
			
		}
	}
	
}
