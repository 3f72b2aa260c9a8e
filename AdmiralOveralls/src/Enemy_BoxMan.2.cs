/*
 * A box enemy that hides, then walks toward the main character. Each Update first checks the floor
 * ahead, then either counts WaitTime while hiding or follows the character at 0.75 pixels per call
 * while walking.
 */
using System;

namespace Admiral_Overalls
{
    class Enemy_BoxMan : Enemy
    {
        BoxState State;
        Facing Dir;
        Random Rng;
        int WaitTime;
        float HorSpeed;

        public Enemy_BoxMan()
            : base((byte)Sprites.BoxMan, true)
        {
            State = BoxState.Hiding;
            Dir = Facing.Right;
            Rng = new Random();
            Health = 2;
        }

        public override void Update()
        {
            // Kill is called when CheckCollision reports nothing at Y+33 under the leading edge:
            // X+16 when facing right, X when facing left.
            if ((Dir == Facing.Right && !TileEngine.CheckCollision(X + 16, Y + 33)) ||
                (Dir == Facing.Left && !TileEngine.CheckCollision(X, Y + 33)))
                Kill();
            if (State == BoxState.Hiding)
            {
                WaitTime += 1;
                Row = 0;
                if (WaitTime > 100)
                {
                    // Next(1, 100) yields 1 to 99, so after 100 hiding calls about 40 in 99 draws
                    // start walking; otherwise the count restarts.
                    if (Rng.Next(1, 100) <= 40)
                        State = BoxState.Walking;
                    else
                        WaitTime = 0;
                }
                else if (Rng.Next(1, 100) == 25 || HitDoor)
                    Dir = (Facing)Rng.Next(0, 2);
            }
            else
            {
                Row = 1;
                // Walking stops past 112 pixels of horizontal distance, or at a gap under either
                // corner.
                if (Math.Abs(X - Game.MainChar.X) > 16 * 7)
                    State = BoxState.Hiding;
                else if (!TileEngine.CheckCollision(X, Y + 33) ||
                            !TileEngine.CheckCollision(X + 16, Y + 33))
                    State = BoxState.Hiding;
                if (Game.MainChar.X > X)
                    Dir = Facing.Right;
                else
                    Dir = Facing.Left;
                if (Dir == Facing.Right)
                    HorSpeed = 0.75F;
                else
                    HorSpeed = -0.75F;
                X += HorSpeed;
            }
            HitDoor = false;
        }
    }
}
