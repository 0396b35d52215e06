/*
 * Loads a map's index from an open stream: a header at the index offset, null-terminated names at
 * a separate string offset, then tag records and item records after the header. ReadIndex must
 * succeed before any lookup, because items stays null until then. The i-th name is paired with the
 * i-th item.
 */
using System;
using System.IO;
using System.Windows.Forms;
using System.Xml;

namespace Beltero
{
	public class MapIndex
	{
		private MapIndexTag[] tags;
		private MapIndexItem[] items;
		private uint indexmagic;
		private uint tagcount;
		private uint itemsmagic;
		private uint scnrid;
		private uint firstid;
		private uint unknown1;
		private uint itemcount;
		private string tagstart;

		public MapIndex()
		{
		}

		public bool ReadIndex(ref System.IO.FileStream fs, uint indexoffset, uint stringoffset)
		{
			try
			{
				BinaryReader br = new BinaryReader(fs);
				fs.Seek(indexoffset, SeekOrigin.Begin);
				this.indexmagic = br.ReadUInt32();
				this.tagcount = br.ReadUInt32();
				this.itemsmagic = br.ReadUInt32();
				this.scnrid = br.ReadUInt32();
				this.firstid = br.ReadUInt32();
				this.unknown1 = br.ReadUInt32();
				itemcount = br.ReadUInt32();
				tagstart = new string(br.ReadChars(4));

                // Each name records the position where it starts, so each item can carry its
                // name's file offset.
                fs.Seek(stringoffset, SeekOrigin.Begin);
                MapIndexString[] indexstrings = new MapIndexString[itemcount];
                for (uint i = 0; i < itemcount; ++i)
                {
                    indexstrings[i]._offset = br.BaseStream.Position;
                    indexstrings[i]._filename = ReadString(ref br);
                }

                // Tags start 32 bytes past the index offset, and this seek undoes the move made to
                // read the names.
                fs.Seek(indexoffset + 32, SeekOrigin.Begin);

				this.tags = new MapIndexTag[tagcount];
				for (uint i = 0; i < tagcount; ++i)
				{
					tags[i] = new MapIndexTag();
					tags[i].Read(ref br);
				}

				items = new MapIndexItem[itemcount];
				for (uint i = 0; i < itemcount; ++i)
				{
					items[i] = new MapIndexItem();
					items[i].ReadIndexItem(ref br, indexstrings[i]);
				}

				return true;
			}
			catch (Exception e)
			{
				// A failure shows a message box and returns false, and fields already read keep
				// their new values.
				MessageBox.Show(e.Message);
				return false;
			}
		}

        public static string ReadString(ref BinaryReader br)
        {
            string c = "";
            try
            {
                char r;
                // Stops at a zero char. An exception, such as reaching the end of the stream,
                // discards the partial text and yields an empty string.
                while ((r = br.ReadChar()) != 0)
                    c += r;
            }
            catch
            {
                c = "";
            }

            return c;
        }

		public void Close()
		{
		}

		public MapIndexItem Item(uint index)
		{
			return this.items[index];
		}

		public MapIndexItem[] ItemArray
		{
			get { return this.items; }
		}

		/// <summary>
		/// MapIndexItem is a struct, so edits made to a copy from Item reach the array only through
		/// this setter.
		/// </summary>
		public void SetItem(uint index, MapIndexItem item)
		{
			this.items[index] = item;
		}

		public MapIndexItem ItemByIdent(uint ident)
		{
            // uint.MaxValue and unmatched idents get placeholder items, named Nulled Out and
            // Unknown, instead of null.
            if (ident == uint.MaxValue)
                return new MapIndexItem { Filename = "Nulled Out" };
            
            foreach (MapIndexItem i in items)
				if (i.Ident == ident) return i;
			MapIndexItem e = new MapIndexItem();
            e.Filename = "Unknown";
            return e;
		}

        public bool IdentExists(uint ident)
        {
            foreach (MapIndexItem i in items)
                if (i.Ident == ident) return true;
            return false;
        }

		public uint ItemCount
		{
			get { return this.itemcount; }
		}

		public uint IndexMagic
		{
			get { return this.indexmagic; }
		}
	}
}
