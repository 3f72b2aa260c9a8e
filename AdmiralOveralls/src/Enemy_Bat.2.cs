/*
 * Bat enemy whose constructor stores a Normal or Mad variant and sets its health to one.
 */
using System;

namespace Admiral_Overalls
{
    public enum BatType
    {
        Normal,
        Mad
    }

    class Enemy_Bat : Enemy
    {
        BatType Type;
        public Enemy_Bat(BatType type)
            : base((byte)Sprites.Bat, true)
        {
            Type = type;
            Health = 1;
        }
    }
}
