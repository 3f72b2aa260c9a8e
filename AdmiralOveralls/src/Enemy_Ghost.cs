/*
 * Patrolling ghost that walks along a floor and breaks into a timed run toward the main character
 * when it comes within nine tiles on the same row. Each Update counts the run timer down and picks
 * walking or running. It then turns at walls, ledges and doors, moves, and advances a four-frame
 * animation.
 */
using System; 
using System.Linq;

namespace Admiral_Overalls
{
    enum GhostState
    {
        Walking,
        Running
    }

    class Enemy_Ghost : Enemy
    {
        Facing Dir;
        GhostState State;
        float HorSpeed;
        int RunCount;
        int AnimationRate;
        Random Rng;

        public Enemy_Ghost() : base(Sprite.ENEMY_GHOST, true)
        {
            Health = 2;
            Rng = new Random();
            // Next(1, 100) yields 1..99, so left is chosen for 50 of the 99 values.
            if (Rng.Next(1, 100) <= 50)
                Dir = Facing.Left;
            else
                Dir = Facing.Right;
            State = GhostState.Walking;
        }

        public override void Update()
        {
            if (Dir == Facing.Left)
                Row = 0;
            else
                Row = 1;
            // RunCount stops at zero, and a run reverts to walking on the tick it reaches zero.
            RunCount = Math.Max(0, RunCount - 1);
            if (State == GhostState.Running && RunCount == 0)
                State = GhostState.Walking;
            // The run triggers within 144 pixels horizontally at the same integer Y, lasts 60..119
            // ticks, and faces the player.
            if (State == GhostState.Walking && Math.Abs(X - Game.MainChar.X) <= 16 * 9 && (int)Y == (int)Game.MainChar.Y)
            {
                State = GhostState.Running;
                RunCount = Rng.Next(60, 120);
                if (X > Game.MainChar.X)
                    Dir = Facing.Left;
                else
                    Dir = Facing.Right;
            }
            if (Dir == Facing.Right)
            {
                // Looks ahead by the previous tick's speed. It turns on a wall at mid-height, no
                // flagged tile below the front edge, or HitDoor.
                if (TileEngine.CheckCollision(X + 16 + HorSpeed, Y + 16) ||
                        !TileEngine.CheckCollision(X + 16 + HorSpeed, Y + 35, true)
                        || HitDoor)
                    Dir = Facing.Left;
            }
            else
                if (TileEngine.CheckCollision(X - HorSpeed, Y + 16) ||
                        !TileEngine.CheckCollision(X - HorSpeed, Y + 35, true)
                        || HitDoor)
                    Dir = Facing.Right;
            // Clearing HitDoor here means one door hit causes a single turn.
            HitDoor = false;
            if (State == GhostState.Walking)
            {
                HorSpeed = 1;
                AnimationRate = 10;
            }
            else
            {
                HorSpeed = 1.5F;
                AnimationRate = 7;
            }
            if (Dir == Facing.Right)
                X += HorSpeed;
            else
                X -= HorSpeed;
            // Frames step every 10 ticks while walking and every 7 while running.
            if (Game.TickCount % AnimationRate == 0)
            {
                Frame += 1;
                if (Frame > 3) Frame = 0;
            }
        }
    }
}
