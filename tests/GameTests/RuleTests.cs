// The rules the game's jobs rest on: collision with each solidity, damage and death, doors and
// keys, what enemies do on contact, the exit, and the save file's layout.
using System.IO;
using Admiral_Overalls;
using Xunit;

namespace GameTests
{
    public class RuleTests
    {
        [Fact]
        public void CollisionFollowsEachTilesSolidity()
        {
            Play.Ticks(1);
            // A 4 by 2 map of 16-pixel cells; the lower row holds tiles of solidity 0, 1 and 2
            // from the left, with column 3 left empty.
            TileEngine.ClearAndCreate(4, 2);
            for (int x = 0; x < 3; x++)
                TileEngine.Map[x, 1] = TileEngine.Tiles.Find(t => t.Solid == x);
            // Column 0 never collides; column 1, x 16 to 31, collides with or without the third
            // argument.
            Assert.False(TileEngine.CheckCollision(8, 24));
            Assert.True(TileEngine.CheckCollision(24, 24));
            Assert.True(TileEngine.CheckCollision(24, 24, true));
            // The solidity 2 tile stops only with the third argument true and near its top: y 17
            // collides, y 24 does not.
            Assert.False(TileEngine.CheckCollision(40, 17));
            Assert.True(TileEngine.CheckCollision(40, 17, true));
            Assert.False(TileEngine.CheckCollision(40, 24, true));
            // The empty fourth cell is open.
            Assert.False(TileEngine.CheckCollision(56, 24, true));
            // Points off the map, left of 0, at y 32 past the two rows or at x 64 past the four
            // columns, count as solid.
            Assert.True(TileEngine.CheckCollision(-1, 8));
            Assert.True(TileEngine.CheckCollision(8, 32));
            Assert.True(TileEngine.CheckCollision(64, 8));
        }

        [Fact]
        public void AHitGivesAWhileOfSafetyAndAGravestoneKillsAtOnce()
        {
            Play.EnterLevel(0);
            Game.MainChar.Damage();
            // A second hit straight after the first is ignored; after 60 ticks a further hit
            // lands.
            Game.MainChar.Damage();
            Assert.Equal(2, Game.Health);
            Play.Ticks(60);
            Game.MainChar.Damage();
            Assert.Equal(1, Game.Health);
            Assert.False(Game.PlayerDead);

            Play.EnterLevel(0);
            // A gravestone kills at once, even at full health.
            Game.MainChar.OnCollision(Play.Place("Gravestone", 0, 0));
            Assert.True(Game.PlayerDead);
        }

        [Fact]
        public void ADoorOpensOnlyToItsOwnKey()
        {
            Play.EnterLevel(0);
            Player ao = Game.MainChar;
            Door door = Play.Sprites<Door>()[0];
            Game.Items.Add("Blue Key");
            ao.lastX = 100;
            ao.X = 101;
            // Moving from 100 to 101 into a door without its key puts the player back at lastX.
            ao.OnCollision(door);
            Assert.Equal(100, ao.X);
            Assert.False(door.IsOpen());

            Game.Items.Add("Red Key");
            ao.OnCollision(door);
            // With the red key the door shows as open within 60 ticks.
            Play.Ticks(60);
            Assert.True(door.IsOpen());
        }

        [Fact]
        public void TheBoxManCanBeStoodOnAndThePinataAndAlienDoNotHurt()
        {
            Play.EnterLevel(1);
            Player ao = Game.MainChar;
            Enemy_BoxMan box = new Enemy_BoxMan();
            box.X = ao.X;
            box.Y = ao.Y + 30;
            // Touching the box man from above stands the player on it, 25 pixels above its y; the
            // pinata and alien leave all three hearts.
            ao.OnCollision(box);
            ao.OnCollision(new Enemy_Pinata());
            ao.OnCollision(new Enemy_Alien());
            Assert.Same(box, ao.OnBoxMan);
            Assert.Equal(box.Y - 25, ao.Y);
            Assert.Equal(3, Game.Health);

            box.Y = ao.Y;
            // Met at the same height, the box man costs a heart.
            ao.OnCollision(box);
            Assert.Equal(2, Game.Health);
        }

        [Fact]
        public void TheExitWantsThePlayerInItsMiddle()
        {
            Play.EnterLevel(0);
            Game.GemsLeft = 0;
            // At 2 pixels into the exit nothing happens; at 7 the countdown is set to 360.
            Game.MainChar.OnCollision(Play.AtExit(2));
            Assert.Equal(0, Game.WinCount);
            Game.MainChar.OnCollision(Play.AtExit(7));
            Assert.Equal(360, Game.WinCount);
            Game.ClearLevel(false);
        }

        [Fact]
        public void TheSaveFileHoldsLivesPointsTomatoesPlaceAndFinishedLevels()
        {
            Play.ToTitle();
            Game.NewGame();
            Game.Lives = 2;
            Game.TotalPoints = 500;
            Game.Tomatos = 6;
            Overworld.overworldLoc = new System.Drawing.Point(33, 44);
            Overworld.Levels[0].Complete();
            Game.SaveGame(7);
            BinaryReader r = new BinaryReader(new MemoryStream(File.ReadAllBytes("Data/Saves/7.sav")));
            File.Delete("Data/Saves/7.sav");
            // The file holds six Int32 values, lives, total points, tomatoes, overworld x and y,
            // then 2, matching the two booleans that follow, one per level and true only for the
            // completed level 0, with nothing after them.
            Assert.Equal(new[] { 2, 500, 6, 33, 44, 2 }, new[] { r.ReadInt32(), r.ReadInt32(), r.ReadInt32(), r.ReadInt32(), r.ReadInt32(), r.ReadInt32() });
            Assert.Equal(new[] { true, false }, new[] { r.ReadBoolean(), r.ReadBoolean() });
            Assert.Equal(r.BaseStream.Length, r.BaseStream.Position);
        }
    }
}
