/*
 * Holds one tile's image, solidity and type; the constants name the solidity codes that Solid is
 * compared against.
 */
using System;
using SdlDotNet;

namespace Admiral_Overalls
{
	class Tile
	{
		public const byte TILE_NONDENSE = 0;
		public const byte TILE_SOLID = 1;
		public const byte TILE_TOPSOLID = 2;
		public Surface Image;
		public byte Solid;
		public byte Type;
	}
	
}
