namespace Admiral_Overalls
{
	class Enemy_Pinata: Enemy
	{
    public Enemy_Pinata ():base (15, true)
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
