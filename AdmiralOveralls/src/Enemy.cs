/*
 * Adds hit flashing and door blocking to a sprite: while DamageCount is positive, each Draw uses
 * up one count drawing a white silhouette instead of the image.
 */
using System;

namespace Admiral_Overalls
{
    class Enemy : Sprite
    {
        public int Health = 1;
        public int DamageCount;
        protected Boolean HitDoor;

        public Enemy(int index, bool useID)
            : base(index, useID)
        {
        }

        public override void Draw()
        {
            if (DamageCount == 0)
            {
                base.Draw();
            }
            else
            {
                DamageCount--;
                DrawWhiteSprite();
            }
        }

        public override void OnCollision(Sprite Hit)
        {
            // A closed door undoes only horizontal movement, and sets HitDoor for subclasses to
            // react to.
            if (Hit.ID == OBJECT_DOOR && !((Door)Hit).IsOpen())
            {
                X = lastX;
                HitDoor = true;
            }
        }
    }
}
