/*
 * Pinata enemy that waits on a stand until the main character comes close on the same row, then
 * drops, lands and moves along. When destroyed it hands its position to the pickup it carries.
 * Update runs a four-state machine (OnStand, Falling, OnGround, Walking). It applies the current
 * state's movement first, then checks transitions, and finally picks its sprite row and frame.
 */
using System; 

namespace Admiral_Overalls
{
    enum PinataState
    {
        OnStand,
        Falling,
        OnGround,
        Walking
    }

    class Enemy_Pinata : Enemy
    {
        PinataState State;
        Facing Dir;
        float VerSpeed;
        float HorSpeed;
        Pickup Ball;
        bool IsClimbing;
        Random Rng;

        public Enemy_Pinata()
            : base((byte)Sprites.Piniana, true)
        {
            Rng = new Random();
            Dir = Facing.Right;
            State = PinataState.OnStand;
            Health = 2;
            // The Pickup is created up front with this pinata as its first argument, and DestroyMe
            // later moves it.
            Ball = new Pickup(this, 24, 20);
        }

        public override void Update()
        {
            if (State == PinataState.Falling)
            {
                // Velocity grows 0.5 per tick, but Y moves by its truncated value, so the first
                // tick moves 0 pixels and the second 1.
                VerSpeed += 0.5F;
                Y += (int)VerSpeed;
            }
            if (State == PinataState.Walking)
            {
                if (Dir == Facing.Right)
                {
                    HorSpeed = 0.75F;
                    // With no tile under the front edge, the step is reversed for this tick while
                    // Dir stays. Otherwise it turns at a low obstacle with an open top, or at
                    // random when Next returns 25, one chance in 99.
                    if (!TileEngine.CheckCollision(X + 16, Y + 33))
                        HorSpeed = -HorSpeed;
                    else if ((TileEngine.CheckCollision(X + 16, Y + 16) && !TileEngine.CheckCollision(X + 16, Y)) ||
                                Rng.Next(1, 100) == 25)
                    {
                        Dir = Facing.Left;
                    }
                }
                else
                {
                    HorSpeed = -0.75F;
                    if (!TileEngine.CheckCollision(X, Y + 33))
                        HorSpeed = -HorSpeed;
                    else if ((TileEngine.CheckCollision(X, Y + 16) && !TileEngine.CheckCollision(X, Y)) ||
                                Rng.Next(1, 100) == 25)
                    {
                        Dir = Facing.Right;
                    }
                }
                X += HorSpeed;
                IsClimbing = true;
            }
            else
                IsClimbing = false;
            // Falling or grounded pinatas turn around when a tile sits at mid-height on their
            // facing side.
            if ((State == PinataState.Falling || State == PinataState.OnGround) &&
                    Dir == Facing.Right && TileEngine.CheckCollision(X + 16, Y + 16))
                Dir = Facing.Left;
            else if ((State == PinataState.Falling || State == PinataState.OnGround) &&
                        Dir == Facing.Left && TileEngine.CheckCollision(X, Y + 16))
                Dir = Facing.Right;
            if (State == PinataState.OnStand)
            {
                // Releases when within 80 pixels horizontally at the same integer Y, turning
                // toward the player.
                if (Math.Abs(X - Game.MainChar.X) <= 16 * 5 && (int)Y == (int)Game.MainChar.Y)
                {
                    if (Game.MainChar.X > X)
                        Dir = Facing.Right;
                    else
                        Dir = Facing.Left;
                    State = PinataState.Falling;
                }
            }
            else if (State == PinataState.Falling)
            {
                // Lands when either lower corner touches a tile, and Y snaps down to a 16-pixel
                // boundary, e.g. 41 becomes 32.
                if (TileEngine.CheckCollision(X + 16, Y + 32) || TileEngine.CheckCollision(X, Y + 32))
                {
                    State = PinataState.OnGround;
                    VerSpeed = 0;
                    Y = (int)Y / 16 * 16;
                }
            }
            else if (State == PinataState.OnGround)
            {
                // Moves on to Walking only when neither edge has a tile directly below.
                if (!TileEngine.CheckCollision(X + 16, Y + 33) && !TileEngine.CheckCollision(X, Y + 33))
                    State = PinataState.Walking;
            }
            else if (State == PinataState.Walking)
            {
                // A tile 8 pixels below the feet on the facing side returns it to OnGround with
                // the same snap.
                if ((Dir == Facing.Right && TileEngine.CheckCollision(X + 16, Y + 40)) ||
                        (Dir == Facing.Left && TileEngine.CheckCollision(X, Y + 40)))
                {
                    State = PinataState.OnGround;
                    VerSpeed = 0;
                    Y = (int)Y / 16 * 16;
                }
            }
            // Row toggles between 0 and 1 on every tick where Y is a multiple of 8, so a pinata
            // resting on a tile boundary alternates rows each tick.
            if (Y % 8 == 0)
            {
                Row += 1;
                if (Row > 1)
                    Row = 0;
            }
            // Frame reflects only facing: 3 for right, 4 for left.
            if (Dir == Facing.Right)
                Frame = 3;
            else
                Frame = 4;
        }
        /// <summary>
        /// Places Ball at the pinata's coordinates before the base DestroyMe runs.
        /// </summary>
        public override void DestroyMe()
        {
            Ball.X = X;
            Ball.Y = Y;
            base.DestroyMe();
        }
    }
}
