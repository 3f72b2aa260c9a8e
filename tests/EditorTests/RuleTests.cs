// The rules the editor's jobs rest on: the drag rectangle and the resize.
using System;
using Xunit;

namespace EditorTests
{
    public class RuleTests
    {
        [Fact]
        public void ADragUpOrLeftKeepsTheStartCellAndCellsOffTheMapAreSkipped()
        {
            using (Editor editor = new Editor())
            {
                editor.PickTile(1);
                // Dragging from cell (6, 6) up and left to (3, 3) fills only the start cell, not
                // the rectangle between the two.
                editor.Drag(1, 6, 6, 3, 3);
                // This drag spans x -2 to 1 and y -1 to 0; only (0, 0) and (1, 0) lie on the map,
                // which with (6, 6) gives the three filled cells counted below.
                editor.Drag(1, -2, -1, 1, 0);
                Map map = editor.Save();
                int filled = 0;
                foreach (int tile in map.Tiles)
                    filled += tile == 1 ? 1 : 0;
                Assert.Equal(3, filled);
                Assert.Equal(new[] { 1, 1, 1 }, new[] { map.Tiles[6, 6], map.Tiles[0, 0], map.Tiles[1, 0] });
            }
        }

        [Fact]
        public void AResizeDropsTheEntitiesItCutsOff()
        {
            using (Editor editor = new Editor())
            {
                editor.Button("Entities");
                editor.Pick(1);
                editor.Drag(1, 2, 1, 2, 1);
                editor.Drag(1, 8, 1, 8, 1);
                // Shrinking to 5 by 5 drops the entity at column 8 and keeps the one at column 2,
                // row 1, saved at 32, 16: sixteen pixels a cell.
                editor.Dimensions(5, 5);
                Map map = editor.Save();
                Assert.Equal(new[] { Tuple.Create((byte)1, 32f, 16f) }, map.Entities);
            }
        }
    }
}
