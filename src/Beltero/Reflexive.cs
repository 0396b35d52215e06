/*
 * Holds a count and offset pair read as two 32-bit values, either at the stream's current position
 * or after first seeking to a given offset.
 */
using System.IO;

namespace Beltero
{
	public struct Reflexive
	{
		private uint _count;
		private uint _offset;

		public void ReadReflexive(ref BinaryReader br)
		{
			this._count = br.ReadUInt32();
			this._offset = br.ReadUInt32();
		}

		public void ReadReflexive(ref BinaryReader br, long offset, SeekOrigin origin)
		{
			br.BaseStream.Seek(offset, origin);
			ReadReflexive(ref br);
		}

		public uint Count
		{
			get { return this._count; }
		}

		public uint Offset
		{
			get { return this._offset; }
		}
	}
}
