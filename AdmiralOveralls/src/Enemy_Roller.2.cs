/*
 * A yellow or blue rolling enemy that switches between rolling and waiting, and charges the main
 * character when close. Update first tries an attack if AttackDelay has run out. It then turns at
 * walls, ledges or doors, and either animates and moves while rolling or counts AttackDelay down
 * while waiting. On every 80th tick it may swap state.
 */
using System;

namespace Admiral_Overalls
{
    public enum RollerType
    {
        Yellow,
        Blue
    }

    enum RollerState
    {
        Rolling,
        Waiting
    }

    class Enemy_Roller : Enemy
    {
        Facing Dir;
        int AnimationDelay;
        int AttackDelay;
        RollerState State;
        RollerType Type;

        public Enemy_Roller(RollerType type)
            : base((byte)Sprites.Roller, true)
        {
            Health = 2;
            Random rng = new Random();
            if (rng.Next(1, 100) <= 50)
                Dir = Facing.Left;
            else
                Dir = Facing.Right;
            // Next(0, 2) yields 0 or 1, so either state is possible at creation. Rolling rollers
            // start on a random frame from 0 to 3; waiting ones start on frame 4.
            State = (RollerState)rng.Next(0, 2);
            Row = 0;
            if (State == RollerState.Rolling)
                Frame = rng.Next(0, 4);
            else
                Frame = 4;
            Type = type;
            // Blue rollers use the row two below the yellow one.
            if (Type == RollerType.Blue)
                Row += 2;
        }
        public override void Update()
        {
            Random rng = new Random();

            if (AttackDelay <= 0)
            {
                // An attack needs the character within 48 pixels horizontally and at the same
                // whole-pixel Y. The roller then faces the character and rolls, and AttackDelay
                // becomes 200, which counts down only in waiting calls.
                if (Math.Abs(X - Game.MainChar.X) <= 48 && (int)Y == (int)Game.MainChar.Y)
                {
                    if (Game.MainChar.X > X)
                        Dir = Facing.Right;
                    else
                        Dir = Facing.Left;
                    State = RollerState.Rolling;
                    AttackDelay = 200;
                }
            }
            if (Dir == Facing.Right)
            {
                // Facing right, the probes are at X+16; facing left, they are at X. Height Y+16
                // uses the two-argument check and Y+35 the three-argument one.
                if (TileEngine.CheckCollision(X + 16, Y + 16) ||
                        TileEngine.CheckCollision(X + 16, Y + 35, true) || HitDoor)
                    Dir = Facing.Left;
            }
            else
                if (TileEngine.CheckCollision(X, Y + 16) ||
                        TileEngine.CheckCollision(X, Y + 35, true) || HitDoor)
                    Dir = Facing.Right;
            HitDoor = false;

            if (State == RollerState.Rolling)
            {
                AnimationDelay += 1;
                // Rolling moves one pixel per call and advances the frame every 10 calls, through
                // 0 to 3.
                if (AnimationDelay == 10)
                {
                    Frame += 1;
                    if (Frame > 3)
                        Frame = 0;
                    AnimationDelay = 0;
                }
                if (Dir == Facing.Right)
                    X += 1;
                else
                    X -= 1;
            }
            else
                AttackDelay -= 1;
            if (AttackDelay < 0)
                AttackDelay = 0;

            // On every 80th tick, about 9 in 99 draws swap the state.
            if (Game.TickCount % 80 == 0)
            {
                if (rng.Next(1, 100) < 10)
                {
                    if (State == RollerState.Rolling)
                        State = RollerState.Waiting;
                    else
                        State = RollerState.Rolling;
                }
            }
        }
    }
}
