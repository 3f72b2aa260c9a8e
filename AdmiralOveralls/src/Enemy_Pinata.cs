/*
 * A stationary enemy with 2 health that cycles frames 0 to 3 every 13 ticks.
 */
namespace Admiral_Overalls
{
	class Enemy_Pinata: Enemy
	{
    public Enemy_Pinata ():base (ENEMY_PINATA, true)
		{
			Health = 2;
		}
		public override void  Update ()
		{
			if (Game.TickCount % 13 == 0) {
				Frame++;
				if (Frame > 3) {
					Frame = 0;
				}
			}
		}
	}
}
