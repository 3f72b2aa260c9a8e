/*
 * A crocodile enemy driven by a countdown: when ActionCount reaches 1, it draws a new action and
 * direction at random. Each Update clears DamageCount, picks the row, may decide, and counts down.
 * It then animates by action, applies gravity with floor and ceiling probes, and finally turns at
 * walls or doors and moves by HorSpeed.
 */
using System;
using System.Linq;

namespace Admiral_Overalls
{
    enum CrocAction
    {
        Jump,
        Walk,
        Wait
    }

    class Enemy_CrocMan : Enemy
    {
        CrocAction Action;
        int ActionCount;
        Facing Dir;
        float Yv;
        float HorSpeed;
        // One generator for every croc, so crocs made or deciding in the same frame differ.
        static Random rnd = new Random();

        public Enemy_CrocMan()
            : base(ENEMY_CROCMAN, true)
        {
            Health = 50;
            HorSpeed = 1.3f;
            Yv = 0;

            if (rnd.Next(2) == 1)
            {
                Dir = Facing.Left;
            }
            else Dir = Facing.Right;

            // Starting at 10, the count is 11-k at the start of the k-th Update, so the first
            // decision comes on the tenth call.
            Action = CrocAction.Wait;
            ActionCount = 10;
        }

        public override void Update()
        {
            DamageCount = 0;

            if (Dir == Facing.Right)
                Row = 0;
            else
                Row = 1;

            // Wait and Walk draw counts of 60 to 119 and 30 to 119, and their decision falls due
            // once the count has dropped back to 1. A jump sets the count to 0, where the
            // countdown stays, so only landing, which sets it to 1, leads to the next decision.
            if (ActionCount == 1)
            {
                int i = rnd.Next(3);

                switch (i)
                {
                    case 0:
                        Action = CrocAction.Jump;
                        ActionCount = 0;
                        Yv = -2.9f;
                        HorSpeed = 1.6f;
                        break;
                    case 1:
                        Action = CrocAction.Wait;
                        ActionCount = rnd.Next(60, 120);
                        HorSpeed = 0;
                        break;
                    case 2:
                        Action = CrocAction.Walk;
                        ActionCount = rnd.Next(30, 120);
                        HorSpeed = 1.4f;
                        break;
                }

                int j = rnd.Next(2);

                if (j == 0)
                {
                    Dir = Facing.Left;
                }
                else
                {
                    Dir = Facing.Right;
                }
            }

            ActionCount = Math.Max(0, ActionCount - 1);

            if (Action == CrocAction.Wait)
            {
                Frame = 1;
            }
            else if (Action == CrocAction.Walk)
            {
                if (Game.TickCount % 8 == 0)
                {
                    Frame++;
                    if (Frame > 3)
                        Frame = 0;
                }
            }
            else if (Action == CrocAction.Jump)
            {
                if (Game.TickCount % 4 == 0)
                {
                    Frame++;
                    if (Frame > 3)
                        Frame = 0;
                }
            }

            // Gravity adds 0.085 per call, capped at 3. With no ceiling in the way, a -2.9 jump
            // moves upward for 34 calls, because the first addition happens before the first move.
            Yv += 0.085f;
            if (Yv > 3.0f)
                Yv = 3.0f;

            if (Yv > 0)
            {
                // While falling, floor is probed one step ahead under both bottom corners, X+3 and
                // X+13. Landing zeroes Yv, and during a jump it sets ActionCount to 1 so the next
                // Update decides.
                if (TileEngine.CheckCollision(X + 3, Y + 31 + Yv, true) ||
                    TileEngine.CheckCollision(X + 13, Y + 31 + Yv, true))
                {
                    Yv = 0;
                    if (Action == CrocAction.Jump)
                    {
                        ActionCount = 1;
                    }
                }
            }

            if (Yv < 0)
            {
                // Hitting something at Y+2 while rising turns Yv into three quarters of its speed
                // downward. That value is applied here and again below, so -2 becomes 1.5 and Y
                // moves 3.
                if (TileEngine.CheckCollision(X + 3, Y + 2 + Yv) || 
                    TileEngine.CheckCollision(X + 13, Y + 2 + Yv))
                {
                    Yv = -(Yv * 0.75f);
                    Y += Yv;
                }
            }

            Y += Yv;

            if(Dir == Facing.Right)
            {
                // Wall probes sit one step ahead at Y+5 and Y+27; a door hit also turns the croc.
                if (TileEngine.CheckCollision(X + 16 + HorSpeed, Y + 5) || 
                    TileEngine.CheckCollision(X + 16 + HorSpeed, Y + 27) ||
                    HitDoor)
                {
                    Dir = Facing.Left;
                }
            }
            else
            {
                if (TileEngine.CheckCollision(X - HorSpeed, Y + 5) || 
                    TileEngine.CheckCollision(X - HorSpeed, Y + 27) || 
                    HitDoor)
                {
                    Dir = Facing.Right;
                }
            }
            HitDoor = false;

            if (Dir == Facing.Right)
            {
                X += HorSpeed;
            }
            else
            {
                X -= HorSpeed;
            }
        }
    }
}
