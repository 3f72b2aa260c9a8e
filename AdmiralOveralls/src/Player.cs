/*
 * Controls the player sprite in a level, one call to Update per game tick. Update works as a state
 * machine with a fixed order: death fall, then the firing animation, then the jump wind-up, then
 * normal walking, input and gravity. Each earlier state returns early and blocks the later ones.
 * Counters set here drive timing: DamageCount gives 60 ticks without further damage, FireCount
 * runs a 40-tick throw, and JumpCount runs a 20-tick crouch before take-off. OnCollision reacts to
 * whatever the sprite touched. It edits shared Game state such as health, gems, items and points,
 * and it sets OnBoxMan so the player can stand on that enemy.
 */
using System;
using System.Drawing;
using SdlDotNet;

namespace Admiral_Overalls
{
	/// <summary>
	/// Sprite rows: 0/1 walking right/left, 2/3 airborne, 4/5 firing on the ground, 6/7 firing in
	/// the air. Dir adds 1 for facing left.
	/// </summary>
	class Player : Sprite
	{
		private float Yv;
		private float HorSpeed = 1.4f;
		/// <summary>
		/// Set to 10 on each walking frame advance and counted down each tick, so IsMoving stays
		/// true for 10 ticks after the last step.
		/// </summary>
		private int Motionless;
		private bool onGround;
		public int Dir;
		private int JumpCount;
		private int FireCount;
		public int DamageCount;
		public Sprite OnBoxMan;
		private int ForceRight;
		private int ForceLeft;
		public bool IsFiring()
		{
			return FireCount != 0;
		}
		public bool OnGround()
		{
			// Standing on a box-man enemy counts as grounded even when no floor tile is below.
			return onGround || OnBoxMan != null;
		}
		public bool IsMoving()
		{
			return Motionless != 0;
		}
		public bool IsJumping()
		{
			return JumpCount != 0;
		}
		public Player() : base(SPRITE_PLAYER, true)
		{
		}
		public override void Update()
		{
			base.Update();
			// Check death status
			if(Game.PlayerDead)
			{
				UpdateDeath();
				return;
			}
			// Counter stuff
			DamageCount = Math.Max(0, DamageCount - 1);
			// ForceRight and ForceLeft push the player as if the arrow key were held, until they
			// count down to zero.
			ForceRight = Math.Max(0, ForceRight - 1);
			ForceLeft = Math.Max(0, ForceLeft - 1);
			// Firing
			if(IsFiring())
			{
				ApplyGravity();
				// set the row
				if(OnGround())
				{
					Row = 4 + Dir;
				}
				else
				{
					Row = 6 + Dir;
				}
				// set the frame
				if(FireCount > 20)
				{
					Frame = 0;
				}
				else
				{
					Frame = 1;
				}
				FireCount--;
				// fire!
				if(FireCount == 20)
				{
					// Throws from the right edge (X+15) when facing right, or from the left edge
					// when facing left.
					Tomato.Fire(X + (Dir == 0 ? 15 : 0), Y + 9, Dir == 0 ? Facing.Right : Facing.Left, true);
					Game.PlaySound("Shoot");
				}
				// end the firing
				if(FireCount == 0)
				{
					Row = Dir;
					Frame = 0;
				}
				return;
			}
			// Jumping
			if(IsJumping())
			{
				JumpCount = Math.Max(0, JumpCount - 1);
				Row = 2 + Dir;
				// After the decrement, the crouch shows frame 0 while the count is 10 or more,
				// then frame 1. The player leaves the ground only when the count reaches 0.
				if(JumpCount < 10)
				{
					Frame = 1;
				}
				else
				{
					Frame = 0;
				}
				if(JumpCount == 0)
				{
					Yv = -2.9F;
					// Moves the player up once right away, so the next ground check does not see
					// the floor and cancel the jump.
					Y += Yv;
					OnBoxMan = null;
					onGround = false;
					Row = 2 + Dir;
					Game.PlaySound("Jump");
				}
				return;
			}
			Motionless = Math.Max(0, Motionless - 1);
			// Motion
			if(!IsMoving())
			{
				Frame = 0;
			}
			// Gravity
			if(!OnGround())
			{
				Frame = 2;
			}
			// Check keyboard input
			if(Game.CheckKey(Key.Space) && Game.Tomatos > 0)
			{
				// start firing
				if(OnGround())
				{
					Row = 4 + Dir;
				}
				else
				{
					Row = 6 + Dir;
				}
				Frame = 0;
				FireCount = 40;
				Game.Tomatos--;
				return;
			}
			if(Game.CheckKey(Key.RightArrow) || ForceRight > 0)
			{
				// move right
				Dir = 0;
				// Probes one pixel past the right side at three heights (3, 16, 29) down the body.
				// Movement is blocked if any of them is solid.
				if(!TileEngine.CheckCollision((int)X + 17, (int)Y + 3) && !TileEngine.CheckCollision((int)X + 17, (int)Y + 16) && !TileEngine.CheckCollision((int)X + 17, (int)Y + 29))
				{
					X += HorSpeed;
				}
				// set the row
				if(OnGround())
				{
					Row = 0;
				}
				else
				{
					Row = 2;
				}
				// animate
				if((Game.TickCount % 8) == 0 && OnGround())
				{
					Frame++;
					if(Frame > 3)
					{
						Frame = 1;
					}
					Motionless = 10;
				}
			}
			if(Game.CheckKey(Key.LeftArrow) || ForceLeft > 0)
			{
				// move left
				Dir = 1;
				if(!TileEngine.CheckCollision((int)X - 1, (int)Y + 3) && !TileEngine.CheckCollision((int)X - 1, (int)Y + 16) && !TileEngine.CheckCollision((int)X - 1, (int)Y + 29))
				{
					X -= HorSpeed;
				}
				// set the row
				if(OnGround())
				{
					Row = 1;
				}
				else
				{
					Row = 3;
				}
				// animate
				if((Game.TickCount % 8) == 0 && OnGround())
				{
					Frame++;
					if(Frame > 3)
					{
						Frame = 1;
					}
					Motionless = 10;
				}
			}
			if(Game.CheckKey(Key.UpArrow))
			{
				// Starts the 20-tick crouch. The actual launch happens in the jumping branch
				// above.
				if(OnGround() && !IsJumping())
				{
					JumpCount = 20;
				}
			}
			ApplyGravity();
			// Cleared every tick, so standing on a box man lasts only while OnCollision keeps
			// setting it again.
			OnBoxMan = null;
		}
		public void ApplyGravity()
		{
			if(Yv < 0)
			{
				// When rising, two head points at X+5 and X+11 stop upward speed on hitting a
				// ceiling.
				if(TileEngine.CheckCollision((int)X + 5, (int)(Y + Yv)) || TileEngine.CheckCollision((int)X + 11, (int)(Y + Yv)))
				{
					Yv = 0;
				}
			}
			if(Yv != 0)
			{
				onGround = false;
			}
			// Gravity adds 0.085 per tick, capped at 3 pixels per tick when falling.
			Yv += 0.085F;
			if(Yv > 3)
			{
				Yv = 3;
			}
			if(Yv > 0)
			{
				// When falling, two foot points 31 pixels below the top land the player. The extra
				// true argument is passed only for these floor probes.
				if(TileEngine.CheckCollision((int)X + 5, (int)(Y + Yv + 31), true) || TileEngine.CheckCollision((int)X + 11, (int)(Y + Yv + 31), true))
				{
					// On landing from the air, resets the walking row and the idle state.
					if(!OnGround())
					{
						Motionless = 0;
						Row = Dir;
						Yv *= 0.2F;
					}
					onGround = true;
					Yv = 0;
				}
			}
			if(OnBoxMan != null)
			{
				Yv = 0;
			}
			Y += Yv;
		}
		public override void OnCollision(Sprite Hit)
		{
			// Collide with gravestones
			if(Hit.ID == ENEMY_SPIKES)
			{
				Game.Health = 0;
				Damage();
			}
			// collide with door
			if(Hit.ID == OBJECT_EXIT)
			{
				if(Game.GemsLeft > 0)
				{
					return;
				}
				// The exit triggers only once all gems are collected and the player's X is 5 to 7
				// pixels right of the door's X.
				int diff = (int)(X - Hit.X);
				if(diff >= 5 && diff <= 7)
				{
					// Starts a 360-tick win countdown. Any exception from the music fade is
					// ignored so the win still goes ahead.
					Game.WinCount = 360;
					try
					{
						Music.Fadeout(1000);
					}
					catch(Exception)
					{
					}
					Game.PlaySound("Level Win");
				}
			}
			if(Hit.ID == SPRITE_GEM)
			{
				Game.GemsLeft = Math.Max(0, Game.GemsLeft - 1);
				Hit.DoCollisions = false;
				Hit.AliveTime = 0;
				Hit.Image = SpriteManager.ImageList["Gem Gone"];
				Hit.Frame = 0;
				Game.PlaySound("Collect Gem");
				return;
			}
			if(Hit.ID == SPRITE_ONEUP)
			{
				Game.PlaySound("Collect Key");
				Game.Lives++;
				Hit.Kill();
			}
			if(Hit.ID == OBJECT_DOOR) // if you hit a door
			{
				// Builds the needed key name by replacing the door name's last word, so "Red Door"
				// needs "Red Key" in Game.Items.
				string keyName = Hit.Name.Substring(0, Hit.Name.LastIndexOf(' ')) + " Key";
				foreach(string item in Game.Items)
				{
					if(item == keyName)
					{
						((Door)Hit).Open();
						// is no longer solid
						return;
					}
				}
				// Without the key, the player goes back to lastX, which makes the door solid.
				X = lastX; // solid to you
			}
			if(Hit.ID == ITEM_KEY)
			{
				Game.Items.Add(Hit.Name);
				Hit.Kill();
				Game.PlaySound("Collect Key");
			}
			// collide with enemies
			if((Hit is Enemy) && DamageCount == 0)
			{
				// collide with boxman - hide
				if(Hit.ID == ENEMY_PINATA || Hit.ID == ENEMY_ALIEN)
				{
					return;
				}
				// stand on boxman
				if(Hit.ID == ENEMY_BOXMAN && Y < Hit.Y - 22)
				{
					if(Yv < 0)
					{
						return;
					}
					Y = Hit.Y - 25;
					OnBoxMan = Hit;
				}
				else
				{
					Damage();
				}
			}
			// collect items
			if(Hit.ID == SPRITE_TOMATO && !(Hit is Tomato))
			{
				Game.Tomatos++;
				Hit.Kill();
				Game.PlaySound("Collect Tomato");
			}
			if(Hit.ID == SPRITE_FRUIT)
			{
				int points = 0;
				Color col = Color.White;
				// Fruit names outside this table give 0 points in white.
				switch(Hit.Name)
				{
					case "Banana":
						points = 300;
						col = Color.Yellow;
						break;
					case "Pear":
						points = 200;
						col = Color.Wheat;
						break;
					case "Orange":
						points = 100;
						col = Color.Orange;
						break;
					case "Apple":
						points = 150;
						col = Color.Red;
						break;
				}
				Game.Points += points;
				Hit.Kill();
				Points.Generate(Hit.X, Hit.Y, points, col);
				Game.PlaySound("Collect Fruit");
			}
		}
		public override void Draw()
		{
			// While invulnerable after a hit, uses DrawWhiteSprite instead of the normal draw.
			if(DamageCount == 0)
			{
				base.Draw();
				return;
			}
			DrawWhiteSprite();
		}
		public void Death()
		{
			Random rng = new Random();
			// Next(2) gives 0 or 1, so this plays "Die 1" or "Die 2".
			int soundNum = rng.Next(2) + 1;
			Game.PlaySound("Die " + soundNum);
			
			Game.PlayerDead = true;
			Image = new Surface("Data\\Graphics\\AO Dead.bmp");
			Image.TransparentColor = Color.Fuchsia;
			// Gives an upward pop before UpdateDeath's gravity takes over. DoCollisions is turned
			// off so nothing reacts during the fall.
			Yv = -2.8F;
			FrameWidth = 32;
			DamageCount = 0;
			Frame = 0;
			Row = 0;
			DoCollisions = false;
		}
		public void UpdateDeath()
		{
			Yv += 0.065F;
			Y += Yv;
			// Waits until the body is 300 pixels below SpriteManager.Y. It then either ends the
			// game or reloads the level file with full health, one life fewer and no keys.
			if(Y - SpriteManager.Y > 300)
			{
				if(Game.Lives <= 0)
				{
					Game.CurWindow = Window.GenerateGameOver();
					return;
				}
				Game.GemsLeft = 0;
				TileEngine.LoadFromFile(TileEngine.FilePath);
				Game.PlayerDead = false;
				Game.Health = 3;
				Game.Lives--;
				Game.Items.Clear();
			}
		}
		public void Damage()
		{
			// Does nothing during the 60-tick invulnerability window, so overlapping hits count
			// once.
			if(DamageCount > 0)
			{
				return;
			}
			DamageCount = 60;
			Game.Health--;
			if(Game.Health <= 0)
			{
				Death();
				return;
			}
			Random rng = new Random();
			int soundNum = rng.Next(3) + 1;
			Game.PlaySound("Hit " + soundNum);
		}
	}
}
