/*
 * One palette tile: bitmap, solidity flag for collision, and type byte.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using SdlDotNet;

namespace AO_Map_Editor
{
    class Tile
    {
		// solid or not
		public bool Solid;

		// type
		public byte Type;

		// image
		public Surface Image;
    }
}
