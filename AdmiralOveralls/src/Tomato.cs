/*
 * A tomato projectile. Fire places one and sets its velocity by direction and whether it is
 * player-friendly. Update applies gravity and splats it on a solid tile. OnCollision splats it on
 * closed doors and damages enemies if it is player-friendly, or the player if not. A killed enemy
 * pops, and a pinata also scatters ten random fruit.
 */
using System;
using SdlDotNet; 

namespace Admiral_Overalls
{
	class Tomato: Sprite
	{
		private float Xv, Yv;
		private bool playerFriendly;
		public Tomato (): base (SPRITE_TOMATO, true)
		{
		}
		
		public static void Fire (float x, float y, Facing dir, bool pf)
		{
			Tomato tomato = new Tomato ();
			// The offset makes the given point its centre, which Update probes at X+8, Y+8.
			tomato.X = x - 8;
			tomato.Y = y - 8;
			switch (dir) {
			case Facing.Right:
				tomato.Xv = 2.5f;
				tomato.Yv = -.7f;
				break;
			case Facing.Left:
				tomato.Xv = -2.5f;
				tomato.Yv = -.7f;
				break;
			case Facing.Down: //for bats
				tomato.Xv = 0f;
				tomato.Yv = .7f;
				break;
			}
			tomato.playerFriendly = pf;
		}
		
		public override void Update ()
		{
			//Gravity
			Yv += .055f;
			
			// Caps fall speed at 4 per tick.
			if (Yv > 4) {
				Yv = 4;
			}
			
			X += Xv;
			Y += Yv;
			
			//Die if hits wall!
			if (TileEngine.CheckCollision (X + 8, Y + 8)) {
				int id = 0;
				// If the point before this tick's vertical step is still solid, the hit was
				// sideways, giving row 0 when moving right and row 1 when moving left. Otherwise
				// it hit a floor or ceiling, giving row 2.
				if (TileEngine.CheckCollision (X + 8, Y + 8 - Yv)) {
					if (Xv < 0) {
						id = 1;
					}
				} else {
					id = 2;
				}
				
				Sprite splat = new Sprite (25, false);
				splat.X = X;
				splat.Y = Y;
				splat.Row = id;
				// Next(3)+1 picks one of the three sounds, numbered 1 to 3.
				int rand = new System.Random ().Next (3) + 1;
				Game.PlaySound ("Splat " + rand);
				Kill ();
			}
		}
		
		public override void OnCollision (Sprite Hit)
		{
			//So the tomato splats when it hits a door!
			if (Hit is Door && !(Hit as Door).IsOpen ()) {
				Kill ();
				Sprite splat = new Sprite (25, false);
				splat.X = X;
				splat.Y = Y;
				splat.Row = (Xv > 0) ? 0 : 1;
				int rand = new System.Random ().Next (3) + 1;
				Game.PlaySound ("Splat " + rand);
			}
			
			if (Hit is Enemy && playerFriendly) {
				Kill ();
				Enemy enemy = Hit as Enemy;
				enemy.DamageCount = 45;
				Sprite splat = new Sprite (25, false);
				splat.X = X;
				splat.Y = Y;
				splat.Row = (Xv > 0) ? 0 : 1;
				int rand = new System.Random ().Next (3) + 1;
				Game.PlaySound ("Splat " + rand);
				// Health drops before the check, so a pinata with 2 health needs two hits.
				if (--enemy.Health <= 0) {
					enemy.Kill ();
					Random r = new Random ();
					// Next(22, 25) picks one of the sprite IDs 22, 23 or 24.
					Sprite explode = new Sprite (r.Next (22, 25), false);
					explode.X = enemy.X;
					explode.Y = enemy.Y;
					
					//Pop
					Game.PlaySound ("Pop");
					
					//Spawn items if piniata...
					if (enemy.ID == ENEMY_PINATA) {
						Random rng = new Random ();
						for (int i = 0; i < 10; i++) {
							Sprite item = new Sprite (SPRITE_FRUIT, true);
							// Next(4)+1 gives 1 to 4, one of the four fruit names.
							switch (rng.Next (4) + 1) {
							case 1:
								item.Name = "Apple";
								break;
							case 2:
								item.Name = "Banana";
								break;
							case 3:
								item.Name = "Orange";
								break;
							case 4:
								item.Name = "Pear";
								break;
							}
							item.Image = SpriteManager.ImageList [item.Name];
							
							//Left top x/y
							item.X = enemy.X + 16;
							item.Y = enemy.Y + 16;
							
							// Next(-32, 32) spreads each fruit -32 to 31 px around the enemy's
							// X+16, Y+16.
							item.X += rng.Next (-32, 32);
							item.Y += rng.Next (-32, 32);
						}
					}
				}
			}
			
			// Only tomatoes that are not player-friendly harm the player.
			if (Hit is Player && !playerFriendly) {
				Kill ();
				Player player = Hit as Player;
				player.Damage ();
				Sprite splat = new Sprite (25, false);
				splat.X = X;
				splat.Y = Y;
				splat.Row = 2;
			}
		}
		
		
	}
}
