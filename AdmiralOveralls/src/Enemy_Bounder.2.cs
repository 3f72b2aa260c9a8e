/*
 * Hopping enemy that patrols a ledge, sometimes leaps toward the main character, and takes two
 * hits to kill. Update runs a two-state machine. On the ground it walks one pixel per tick and may
 * switch to Bounding. While bounding it follows a gravity arc until a floor collision returns it
 * to OnGround. Kill handles hits: the first knocks its pants off, which changes its sprite row and
 * animation speed, and the second scores by colour and destroys it.
 */
using System;

namespace Admiral_Overalls
{
    public enum BounderType
    {
        Green,
        Blue,
        Red
    }

    enum BounderState
    {
        OnGround,
        Bounding
    }

    class Enemy_Bounder : Enemy
    {
        Facing Dir;
        bool PantsOff;
        BounderType Type;
        /// <summary>
        /// Random offset of 1..99 added to the tick count, so bounders created together do not all
        /// jump on the same tick.
        /// </summary>
        byte Seed;
        byte JumpCount;
        /// <summary>
        /// Holds a multiple of 16 (0, 16 or 32); Update compares JumpCount with MaxJump / 16, so
        /// the jump limit is 0, 1 or 2.
        /// </summary>
        int MaxJump;
        BounderState State;
        float VerSpeed;
        int AnimationRate;

        public Enemy_Bounder(BounderType type)
            : base((byte)Sprites.Bounder, true)
        {
            PantsOff = false;
            JumpCount = 0;
            Health = 2;
            Row = 0;
            Dir = Facing.Right;
            Type = type;
            Random rng = new Random();
            Seed = (byte)rng.Next(1, 100);
            MaxJump = (byte)rng.Next(0, 3) * 16;
            // JumpCount starts at 0..2, so with MaxJump 32 a bounder starting at 2 has no jumps
            // left, while one starting at 0 gets two.
            JumpCount = (byte)rng.Next(0, 3);
            State = BounderState.OnGround;
        }

        public override void Update()
        {
            HitDoor = false;

            // Without pants it uses row 1 and a faster rate; with pants on it uses row 0, and
            // Frame is reset every tick to the colour's base frame (0, 2 or 4) before any
            // animation step.
            if (PantsOff)
            {
                Row = 1;
                if (Frame > 7) Frame = 0;
                AnimationRate = 10;
            }
            else
            {
                AnimationRate = 20;
                Row = 0;
                if (Type == BounderType.Green)
                    Frame = 0;
                else if (Type == BounderType.Blue)
                    Frame = 2;
                else
                    Frame = 4;
            }

            if (State == BounderState.OnGround)
            {
                VerSpeed = 0;
                // It turns on a solid tile just past its front edge at head or foot height, or on
                // a collision checked with the third argument set below and ahead. Otherwise it
                // steps one pixel only when there is no tile under its front edge or it is not on
                // the far side of the main character. The left branch mirrors this.
                if (Dir == Facing.Right)
                {
                    if (TileEngine.CheckCollision(X + 16, Y + 1) ||
                            TileEngine.CheckCollision(X + 16, Y + 31) ||
                            TileEngine.CheckCollision(X + 32,
                                Y + 33, true))
                        Dir = Facing.Left;
                    else if (!TileEngine.CheckCollision(X + 16,
                                Y + 33) || X >= Game.MainChar.X)
                        X += 1;
                }

                else
                    if (TileEngine.CheckCollision(X - 1, Y + 1) ||
                            TileEngine.CheckCollision(X - 1, Y + 31) ||
                            TileEngine.CheckCollision(X - 1, Y + 33, true))
                        Dir = Facing.Right;
                    else if (!TileEngine.CheckCollision(X, Y + 33) ||
                                X <= Game.MainChar.X)
                        X -= 1;
                // Frames advance every AnimationRate * 2 ticks: every 40 ticks with pants on and
                // every 20 with them off, wrapping after frame 7.
                if (Game.TickCount % (AnimationRate * 2) == 0)
                {
                    Frame += 1;
                    if (Frame > 7) Frame = 0;
                }
                // A jump starts only on ticks where TickCount + Seed is a multiple of 100, while
                // jumps remain and the main character is within 100 pixels horizontally.
                if ((Game.TickCount + Seed) % 100 == 0 &&
                        JumpCount < MaxJump / 16 && Math.Abs(X - Game.MainChar.X) <= 100)
                {
                    State = BounderState.Bounding;
                    // A launch speed of -8 with +0.5 gravity per tick gives 16 ticks of rising,
                    // and the fall is capped at 7 pixels per tick.
                    VerSpeed = -8;
                }
            }

            else
            {
                if (Dir == Facing.Right)
                    X += 1;
                else
                    X -= 1;
                Y += VerSpeed;
                VerSpeed += 0.5F;
                if (VerSpeed > 7) VerSpeed = 7;
                // While rising it can rebound off walls on either side. A ceiling hit at its top
                // edge pushes Y down to the next tile boundary, e.g. 33 becomes 48. The repeated
                // check pushes one more tile if it is still embedded.
                if (VerSpeed < 0)
                {
                    if (TileEngine.CheckCollision(X + 16,
                                Y + 1) || TileEngine.CheckCollision(X +
                                16, Y + 31) || TileEngine.CheckCollision(
                                X + 32, Y + 33, true))
                        Dir = Facing.Left;
                    if (TileEngine.CheckCollision(X - 1, Y + 1) ||
                                TileEngine.CheckCollision(X - 1,
                                Y + 31) || TileEngine.CheckCollision(X - 1,
                                Y + 33, true))
                        Dir = Facing.Right;
                    if (TileEngine.CheckCollision(X + 15, Y))
                        Y = (int)((int)Y / 16 + 1) * 16;
                    if (TileEngine.CheckCollision(X + 15, Y))
                        Y = (int)((int)Y / 16 + 1) * 16;
                }

                else
                    if (TileEngine.CheckCollision(X + 15,
                                Y + 32) || TileEngine.CheckCollision(X +
                                15, Y + 32, true))
                    {
                        VerSpeed = 0;
                        // Snaps down to the tile boundary, e.g. 37.5 becomes 32, then steps one
                        // pixel back against its travel direction.
                        Y = (int)((int)Y / 16F) * 16;
                        if (Dir == Facing.Right)
                            X -= 1;
                        else
                            X += 1;
                        State = BounderState.OnGround;
                        // Only bounders with a non-zero jump limit count landings toward it.
                        if (MaxJump > 0)
                            JumpCount += 1;
                    }
            }
        }

        /// <summary>
        /// The first hit scores 25, strips the pants, leaves one health and cancels any jump. The
        /// second scores 50, 75 or 100 by colour and destroys it.
        /// </summary>
        public override void Kill()
        {
            if (PantsOff)
            {
                if (Type == BounderType.Green)
                    Game.Score += 50;
                else if (Type == BounderType.Blue)
                    Game.Score += 75;
                else if (Type == BounderType.Red)
                    Game.Score += 100;
                DestroyMe();
            }
            else
            {
                Game.Score += 25;
                PantsOff = true;
                Health = 1;
                State = BounderState.OnGround;
                VerSpeed = 0;
            }
        }
    }
}
