// One test a job of the map editor, each through the running editor.
using System;
using System.IO;
using System.Threading;
using Admiral_Overalls;
using SdlDotNet;
using Xunit;

namespace EditorTests
{
    /// <summary>
    /// Each test starts a fresh editor process through Editor, drives it with mouse moves, drags,
    /// keys and file dialogs, then saves and checks the .aom file that Map.Read reads back. Cells
    /// are given in map coordinates, which Editor.Drag turns into screen points 16 pixels apart,
    /// with cell (0, 0) at the view's centre. The last test also loads its saved map into the
    /// game's TileEngine inside this process, on SDL's dummy drivers. Tests run one at a time, as
    /// the assembly turns off parallel runs, since they share one X display and one fixed temporary
    /// save path.
    /// </summary>
    public class JobTests
    {
        /// <summary>
        /// Dirt is a tile index, and Apple and GreenBounder are entity indexes; PickTile and Pick
        /// turn them into clicks, so GreenBounder 6 falls in row 2, column 0, at (850, 259).
        /// </summary>
        const int Dirt = 1, Apple = 1, GreenBounder = 6;

        [Fact]
        public void E1_StartsWithTheTilesAnEmptyMapAndTheCellInTheCaption()
        {
            using (Editor editor = new Editor())
            {
                // The point (376, 280) lies 48 and 32 pixels from cell (0, 0), which is cell (3,
                // 2) at 16 pixels a cell.
                Editor.Xdotool("mousemove 376 280");
                Thread.Sleep(300);
                Assert.Equal("X: 3    Y: 2", editor.Caption());
                // Saving untouched shows the defaults of a new map: Cloud BG.bmp, 50 by 50, every
                // tile -1 and no entities.
                Map map = editor.Save();
                Assert.Equal("Cloud BG.bmp", map.Background);
                Assert.Equal(50, map.Width);
                Assert.Equal(50, map.Height);
                foreach (int tile in map.Tiles)
                    Assert.Equal(-1, tile);
                Assert.Empty(map.Entities);
            }
        }

        [Fact]
        public void E2_ADragFillsTheRectangleAndTheRightButtonErases()
        {
            using (Editor editor = new Editor())
            {
                editor.PickTile(Dirt);
                editor.Drag(1, 1, 1, 4, 3);
                // Button 3 is the right button, which sets the two middle cells of row 2 back to
                // -1 within the 4 by 3 block just filled.
                editor.Drag(3, 2, 2, 3, 2);
                Map map = editor.Save();
                // The 6 by 5 area also checks the empty border around the block.
                for (int x = 0; x < 6; x++)
                    for (int y = 0; y < 5; y++)
                    {
                        bool filled = x >= 1 && x <= 4 && y >= 1 && y <= 3 && !(y == 2 && (x == 2 || x == 3));
                        Assert.Equal(filled ? Dirt : -1, map.Tiles[x, y]);
                    }
            }
        }

        [Fact]
        public void E3_EntitiesArePlacedOneToACellAndRemoved()
        {
            using (Editor editor = new Editor())
            {
                editor.Button("Entities");
                editor.Pick(Apple);
                editor.Drag(1, 5, 5, 5, 5);
                editor.Pick(GreenBounder);
                // Cell (5, 5) already holds the apple, so this drag adds nothing; the list below
                // keeps one entity there.
                editor.Drag(1, 5, 5, 5, 5);
                // Over cells 5 to 7, only 6 and 7 gain a bounder, at 6 * 16 = 96 and 7 * 16 = 112
                // pixels.
                editor.Drag(1, 5, 5, 7, 5);
                editor.Drag(1, 9, 5, 9, 5);
                // The right drag removes the bounder just placed at (9, 5), so it is missing from
                // the list.
                editor.Drag(3, 9, 5, 9, 5);
                Map map = editor.Save();
                Assert.Equal(new[] { Tuple.Create((byte)Apple, 80f, 80f), Tuple.Create((byte)GreenBounder, 96f, 80f),
                    Tuple.Create((byte)GreenBounder, 112f, 80f) }, map.Entities);

                editor.Button("Tiles");
                // No tile has been picked yet, so this paints tile 0, as Tiles[1, 0] shows below.
                editor.Drag(1, 1, 0, 1, 0);
                editor.PickTile(Dirt);
                editor.Drag(1, 0, 0, 0, 0);
                map = editor.Save();
                Assert.Equal(new[] { Dirt, 0 }, new[] { map.Tiles[0, 0], map.Tiles[1, 0] });
            }
        }

        [Fact]
        public void E4_ArrowKeysScrollTheView()
        {
            using (Editor editor = new Editor())
            {
                // This is the point of cell (0, 0), so the caption starts at X: 0 Y: 0.
                Editor.Xdotool("mousemove 328 248");
                Assert.Equal("X: 0    Y: 0", editor.Caption());
                Editor.Xdotool("keydown Right");
                Editor.Xdotool("keyup Right keydown Down");
                Editor.Xdotool("keyup Down");
                // Splitting "X: 3    Y: 2" on spaces and colons gives X, 3, Y, 2, so the numbers
                // are items 1 and 3.
                string[] cell = editor.Caption().Split(new[] { ' ', ':' }, StringSplitOptions.RemoveEmptyEntries);
                Assert.True(int.Parse(cell[1]) > 0 && int.Parse(cell[3]) > 0, string.Join(" ", cell));
            }
        }

        [Fact]
        public void E5_E6_ALoadedMapSavesBackTheSame()
        {
            using (Editor editor = new Editor())
            {
                string meadow = Path.Combine(Editor.GameDir, "Data", "Maps", "Meadow.aom");
                editor.Button("Load");
                editor.Choose(meadow);
                // Load then save must give back Meadow.aom byte for byte.
                Assert.Equal(File.ReadAllBytes(meadow), editor.Save().Bytes);
            }
        }

        [Fact]
        public void E7_E8_BackgroundAndMusicAreSavedWithTheMap()
        {
            using (Editor editor = new Editor())
            {
                editor.Button("Background");
                editor.Choose(Path.Combine(Editor.GameDir, "Data", "Graphics", "Dirt.bmp"));
                editor.Button("Music");
                editor.Choose(Path.Combine(Editor.GameDir, "Data", "Sounds", "Meadow.mid"));
                Map map = editor.Save();
                // The dialogs get full paths, but the map keeps only the file names.
                Assert.Equal("Dirt.bmp", map.Background);
                Assert.Equal("Meadow.mid", map.Music);
            }
        }

        [Fact]
        public void E9_ApplyDimensionsKeepsWhatOverlaps()
        {
            using (Editor editor = new Editor())
            {
                editor.PickTile(Dirt);
                // The drag fills cells 8 to 11 of row 0 on the 50-wide map.
                editor.Drag(1, 8, 0, 11, 0);
                editor.Dimensions(10, 60);
                Map map = editor.Save();
                Assert.Equal(10, map.Width);
                Assert.Equal(60, map.Height);
                // At width 10, cells 8 and 9 survive, 10 and 11 fall off, and cell 7 stays empty.
                Assert.Equal(new[] { -1, Dirt, Dirt }, new[] { map.Tiles[7, 0], map.Tiles[8, 0], map.Tiles[9, 0] });
            }
        }

        [Fact]
        public void E10_EscapeClosesTheEditor()
        {
            using (Editor editor = new Editor())
            {
                // The mouse is moved onto the SDL view first so that the key goes to it; Exited
                // then waits up to three seconds.
                Editor.Xdotool("mousemove 100 100 key Escape");
                Assert.True(editor.Exited);
            }
        }

        [Fact]
        public void E11_AMapSavedByTheEditorPlaysInTheGame()
        {
            // The map is saved among the game's own maps, and the finally block deletes it
            // whatever the outcome.
            string saved = Path.Combine(Editor.GameDir, "Data", "Maps", "Editor Test.aom");
            using (Editor editor = new Editor())
            {
                editor.PickTile(0);
                editor.Drag(1, 0, 4, 9, 4);
                editor.Button("Entities");
                editor.Pick(0);
                editor.Drag(1, 1, 2, 1, 2);
                editor.Pick(12);
                // Entity 0 at cell (1, 2) should become the main character at (16, 32), and entity
                // 12 the one gem counted below.
                editor.Drag(1, 4, 3, 4, 3);
                editor.Button("Music");
                editor.Choose(Path.Combine(Editor.GameDir, "Data", "Sounds", "Meadow.mid"));
                File.Delete(saved);
                editor.Button("Save");
                editor.Choose(saved);
            }
            try
            {
                // The dummy drivers let the game's code run in this test process with no window or
                // sound device, and the game directory makes its relative paths resolve.
                Environment.SetEnvironmentVariable("SDL_VIDEODRIVER", "dummy");
                Environment.SetEnvironmentVariable("SDL_AUDIODRIVER", "dummy");
                Environment.CurrentDirectory = Editor.GameDir;
                // With 0 bits per pixel, SDL 1.2 takes the current display depth.
                Video.SetVideoMode(320, 240, 0);
                TileEngine.LoadTiles();
                TileEngine.LoadFromFile("Editor Test");
                // Tile 0 painted along row 4 must load as solid, here at its last cell, (9, 4).
                Assert.Equal(1, TileEngine.Map[9, 4].Solid);
                Assert.Equal(16, Game.MainChar.X);
                Assert.Equal(32, Game.MainChar.Y);
                Assert.Equal(1, Game.GemsLeft);
                // A loaded background track shows that Meadow.mid was saved and found.
                Assert.NotNull(Game.BgMusic);
            }
            finally
            {
                File.Delete(saved);
            }
        }
    }
}
