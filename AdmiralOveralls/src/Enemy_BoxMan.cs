/*
 * A box enemy that walks or hides depending on where the main character stands and which way it
 * faces, and that carries the character when OnBoxMan refers to it. Each Update counts HideCount
 * down, re-arms it to 30 on its state's trigger, and flips the state when the count reaches 1.
 * While walking, it turns at walls, gaps or doors, then moves itself and any rider.
 */
using System;
using SdlDotNet;

namespace Admiral_Overalls
{
	enum BoxState
	{
		Hiding,
		Walking
	}
	class Enemy_BoxMan : Enemy
	{
		private Facing Dir;
		private BoxState State;
		private float HorSpeed;
		private int HideCount;
		private Random Rng;
		public Enemy_BoxMan() : base(ENEMY_BOXMAN, true)
		{
			HorSpeed = 1.2F;
			Health = 100000;
			Rng = new Random();
			if(Rng.Next(1, 100) <= 50)
			{
				Dir = Facing.Left;
			}
			else
			{
				Dir = Facing.Right;
			}
			State = BoxState.Hiding;
			HideCount = 0;
		}
		public override void Update()
		{
			DamageCount = 0;
			HideCount = Math.Max(0, HideCount - 1);
			// set default rows
			if(Dir == Facing.Right)
			{
				Row = 0;
			}
			else
			{
				Row = 1;
			}
			// chicken logic
			if(State == BoxState.Walking)
			{
				// The hiding trigger mirrors this one. Because the trigger re-arms HideCount each
				// call it holds, the switch comes 29 calls after the trigger last held: 30 counts
				// down to 1.
				if(Game.MainChar.Dir == 0 && X < Game.MainChar.X ||
				   Game.MainChar.Dir == 1 && X > Game.MainChar.X)
				{
					HideCount = 30;
				}
			}
			else if(State == BoxState.Hiding)
			{
				if(Game.MainChar.Dir == 0 && X > Game.MainChar.X ||
				   Game.MainChar.Dir == 1 && X < Game.MainChar.X)
				{
					HideCount = 30;
				}
			}
			// resets
			if(Game.MainChar.OnBoxMan == this)
			{
				// HideCount is zeroed after the triggers have run, so a ridden box never changes
				// state; it also speeds up from 1.2 to 1.8.
				State = BoxState.Walking;
				HideCount = 0;
				HorSpeed = 1.8F;
			}
			else
			{
				HorSpeed = 1.2F;
			}
			// state change
			if(State == BoxState.Walking)
			{
				if(HideCount == 1)
				{
					State = BoxState.Hiding;
				}
			}
			else if(State == BoxState.Hiding)
			{
				if(HideCount == 1)
				{
					State = BoxState.Walking;
				}
			}
			if(State == BoxState.Walking)
			{
				// animation
				if((Game.TickCount % 10) == 0)
				{
					if(Frame == 1)
					{
						Frame = 2;
					}
					else
					{
						Frame = 1;
					}
				}
				// movement
				if(Dir == Facing.Right)
				{
					// Probes sit one step ahead: Y+24 and Y+8 for walls, and Y+33 through
					// CheckCollision's three-argument form for the floor.
					if(TileEngine.CheckCollision(X + 16 + HorSpeed, Y + 24) ||
					   TileEngine.CheckCollision(X + 16 + HorSpeed, Y + 8) ||
					   !TileEngine.CheckCollision(X + 16 + HorSpeed, Y + 33, true) ||
					   HitDoor)
					{
						Dir = Facing.Left;
					}
				}
				else
				{
					if(TileEngine.CheckCollision(X - HorSpeed, Y + 24) ||
					   TileEngine.CheckCollision(X - HorSpeed, Y + 8) ||
					   !TileEngine.CheckCollision(X - HorSpeed, Y + 33, true) ||
					   HitDoor)
					{
						Dir = Facing.Right;
					}
				}
				HitDoor = false;
				if(Dir == Facing.Right)
				{
					X += HorSpeed;
					// The rider moves by the same amount.
					if(Game.MainChar.OnBoxMan == this)
					{
						Game.MainChar.X += HorSpeed;
					}
				}
				else
				{
					X -= HorSpeed;
					if(Game.MainChar.OnBoxMan == this)
					{
						Game.MainChar.X -= HorSpeed;
					}
				}
			}
			else
			{
				// not walking
				Frame = 0;
			}
		}
	}
}
