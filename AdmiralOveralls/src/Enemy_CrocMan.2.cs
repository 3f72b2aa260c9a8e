/*
 * A crocodile enemy that walks, jumps and waits. WaitTime is a signed counter whose magnitude
 * grows by one each call. Update sets the row and steps WaitTime, turns or jumps at walls and
 * ledges, sets HorSpeed by action, and moves horizontally. It then applies gravity capped at 7,
 * snaps to the 16-pixel grid on landing, and cycles frames 4 to 7.
 */
using System;

namespace Admiral_Overalls
{
    class Enemy_CrocMan : Enemy
    {
        Facing Dir;
        CrocAction Action;
        float HorSpeed;
        float VerSpeed;
        Random rng;
        int WaitTime;

        public Enemy_CrocMan()
            : base((byte)Sprites.CrocMen, true)
        {
            Health = 2;
            rng = new Random();
            if (rng.Next(1, 100) <= 50)
                Dir = Facing.Left;
            else Dir = Facing.Right;

            VerSpeed = 0;
            WaitTime = 0;
            Action = CrocAction.Walk;
            HorSpeed = 0.5F;
        }

        public override void Update()
        {
            if (Dir == Facing.Left)
                Row = 0;
            else
                Row = 1;

            // Incrementing or decrementing WaitTime, away from zero
            if (WaitTime < 0)
                WaitTime -= 1;
            else
                WaitTime += 1;

            // A wall one pixel past the leading edge at Y+31 turns the croc and makes it walk.
            // With no floor at Y+33 under the edge, it jumps with VerSpeed -8.
            if (Dir == Facing.Right)
            {
                if (TileEngine.CheckCollision(X + 17, Y + 31))
                {
                    Dir = Facing.Left;
                    Action = CrocAction.Walk;
                }
                else if (!TileEngine.CheckCollision(X + 16, Y + 33))
                {
                    Action = CrocAction.Jump;
                    VerSpeed = -8;
                }
            }
            else
            {
                if (TileEngine.CheckCollision(X - 1, Y + 31))
                {
                    Dir = Facing.Right;
                    Action = CrocAction.Walk;
                }
                else if (!TileEngine.CheckCollision(X, Y + 33))
                {
                    Action = CrocAction.Jump;
                    VerSpeed = -8;
                }
            }
            if (Action == CrocAction.Walk)
            {
                // Next(1, 100) < 10 holds for about 9 in 99 draws. On every 60th tick that chance
                // starts a jump with WaitTime set to -1 through -7, so it counts downward.
                // Otherwise, on every 35th tick, the same chance multiplies HorSpeed by -2, so 0.5
                // becomes -1.0.
                if (Game.TickCount % 60 == 0 && rng.Next(1, 100) < 10)
                {
                    WaitTime = -1 * rng.Next(1, 8);
                    VerSpeed = -8;
                    Action = CrocAction.Jump;
                }
                else if (Game.TickCount % 35 == 0 && rng.Next(1, 100) < 10)
                    HorSpeed = -2 * HorSpeed;
            }
            else if (Action == CrocAction.Jump)
            {
                // While rising, a wall at Y+15 turns the croc and negates HorSpeed. Movement adds
                // HorSpeed when facing right and subtracts it when facing left, so the two sign
                // changes leave the pixel direction as it was.
                if (VerSpeed < 0)
                {
                    if (Dir == Facing.Right)
                    {
                        if (TileEngine.CheckCollision(X + 17, Y + 15))
                        {
                            Dir = Facing.Left;
                            HorSpeed = -HorSpeed;
                        }
                    }
                    else
                    {
                        if (TileEngine.CheckCollision(X - 1, Y + 15))
                        {
                            Dir = Facing.Right;
                            HorSpeed = -HorSpeed;
                        }
                    }
                }
                else 
                {
                    // While falling, once WaitTime's magnitude exceeds 10, HorSpeed is negated
                    // whenever the way ahead at Y+31 is clear and there is floor at Y+33.
                    if (Dir == Facing.Right)
                    {
                        if (!TileEngine.CheckCollision(X + 17, Y + 31) && TileEngine.CheckCollision(X + 16, Y + 33) && Math.Abs(WaitTime) > 10)
                            HorSpeed = -HorSpeed;
                    }
                    else
                    {
                        if (!TileEngine.CheckCollision(X - 1, Y + 31) && TileEngine.CheckCollision(X, Y + 33) && Math.Abs(WaitTime) > 10)
                            HorSpeed = -HorSpeed;
                    }
                }
            }
            else 
            {
                // HorSpeed is held at 0 until WaitTime's magnitude passes 70. Walking then
                // restarts at 0.5, negated when facing left.
                if (Math.Abs(WaitTime) > 70)
                {
                    Action = CrocAction.Walk;
                    WaitTime = 0;
                    HorSpeed = 0.5F;
                    if (Dir == Facing.Left)
                        HorSpeed = -HorSpeed;
                }
                else
                    HorSpeed = 0;
            }
            if(Dir == Facing.Right)
                X += HorSpeed;
            else
                X -= HorSpeed;
            // A hit at Y+35 or Y+16 on the right edge turns it left; otherwise a hit on the left
            // edge turns it right. HitDoor makes the first test true, so a door always turns it
            // left.
            if (TileEngine.CheckCollision(X + 16, Y + 35, true) ||
                    TileEngine.CheckCollision(X + 16, Y + 16, true)
                    || HitDoor)
                Dir = Facing.Left;
            else if (TileEngine.CheckCollision(X, Y + 35, true) ||
                        TileEngine.CheckCollision(X, Y + 16, true)
                        || HitDoor)
                Dir = Facing.Right;
            HitDoor = false;
            // Gravity adds 0.5 per call up to 7, so a -8 jump moves upward for 16 calls: -8, -7.5
            // and so on to -0.5.
            Y += VerSpeed;
            VerSpeed += 0.5F;
            if (VerSpeed > 7) VerSpeed = 7;
            // Floor at X+2, Y+32 ends any jump in Wait and rounds Y down to a multiple of 16: 37.5
            // truncates to 37, and 37/16*16 gives 32.
            if (TileEngine.CheckCollision(X+ 2, Y + 32))
            {
                Action = CrocAction.Wait;
                VerSpeed = 0;
                Y = (int)((int)Y / 16) * 16;
            }
            // Frames below 4 are lifted to 4, and the frame advances every 10th tick, wrapping
            // from 7 back to 4.
            if(Frame < 4)
                Frame = 4;
            if (Game.TickCount % 10 == 0)
            {
                Frame += 1;
                if (Frame > 7)
                    Frame = 4;
            }
        }
    }
}
