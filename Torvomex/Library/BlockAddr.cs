using System;

namespace Torvomex.Library
{

	/// <summary>
	/// BlockAddr: provides an addressing system based on XPaths necessary to identify blocks within a file
	/// </summary>
	public static class BlockAddr
	{
		/// <summary>
		/// Create an addressing path to a block from the end of
		/// a segment address (which itself has a trailing delimiter)
		/// </summary>
		/// <param name="segAddr">Segment address to basse the block address from</param>
		/// <param name="Ident">Blockname</param>
		/// <returns>XPath PLUS a delimiter </returns>
		public static string Combine (string segAddr, string Ident)
		{
			// Combine("Seg/", "Blk") gives "Seg/Blk/". segAddr must already end with a delimiter.
			return segAddr + Ident + @"/";
		}
		public static string Combine (string segAddr, string blockName, string Ident)
		{
			return segAddr + blockName + @"/" + Ident + @"/";
		}

		/// <summary>
		/// Create the recursive path to a block within a file
		/// </summary>
		/// <param name="segAddr">Segment address to base the block address from</param>
		/// <param name="blockName">Name of the block-type from which the path is constructed</param>
		/// <returns>XPath of the Block index, PLUS a delimiter </returns>
		public static string Single(string segAddr, string blockName)
		{
			return segAddr + blockName + BlockNo(1);
		}
		public static string Single (string blockName)
		{
			return blockName + BlockNo(1);
		}

		public static string Indexed(string segAddr, string blockName, int index)
		{
			return segAddr + blockName + BlockNo(index);
		}
		public static string Indexed(string blockName, int index)
		{
			return blockName + BlockNo(index);
		}

		/// <summary>
		/// XPath positions are 1-based, so BlockNo(2) gives "[2]/".
		/// </summary>
		public static string BlockNo (int index)
		{
			return @"[" + index.ToString() + @"]/";
		}

		public static string BlockRef (int index)
		{
			return @"[" + index.ToString() + @"]";
		}

		/// <summary>
		/// Inserts a "/" between the two parts, so blockAddr should have no trailing delimiter.
		/// </summary>
		public static string ItemRef (string blockAddr, string varName)
		{
			return blockAddr + @"/" + varName;
		}
	}

}
