/*
 * Alien enemy built on the Enemy base with the Alien sprite, adding nothing of its own.
 */
namespace Admiral_Overalls
{
    class Enemy_Alien : Enemy
    {
        public Enemy_Alien()
            : base((byte)Sprites.Alien, true)
        {
        }
    }
}
