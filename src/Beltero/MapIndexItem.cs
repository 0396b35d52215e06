using System.Xml;
using System.IO;
using System.Text;


namespace Beltero
{

	/// <summary>
	/// This is a struct, so items returned by MapIndex are copies. Changes must be stored back with
	/// SetItem.
	/// </summary>
	public struct MapIndexItem
	{
		private string tagclass;
		private uint ident;
		private uint metaoffset;
		private uint size;
		private string filename;
		private long offset;
        private long fileoffset;

		/// <summary>
		/// Reads one 16-byte record and keeps its position so SaveIndexItem can rewrite it in
		/// place. Errors are swallowed, and fields read so far keep their values.
		/// </summary>
		public void ReadIndexItem(ref BinaryReader br, MapIndexString name)
        {
			try
			{
				this.offset = br.BaseStream.Position;
				this.tagclass = new string(br.ReadChars(4));
				this.ident = br.ReadUInt32();
				this.metaoffset = br.ReadUInt32();
				this.size = br.ReadUInt32();
                this.filename = name._filename;
                this.fileoffset = name._offset;
            }
			catch
			{
			}
		}

		/// <summary>
		/// The tag must stay four chars for the record to stay 16 bytes. Returns false when the
		/// record could not be written.
		/// </summary>
		public bool SaveIndexItem(ref BinaryWriter bw)
		{
			try
			{
				bw.BaseStream.Position = this.offset;
				bw.Write(this.tagclass.ToCharArray());
				bw.Write(this.ident);
				bw.Write(this.metaoffset);
				bw.Write(this.size);
			}
			catch
			{
				return false;
			}
			return true;
		}

		public bool SaveMeta(FileStream stream,	 string metafile, uint secmagic, uint beginmeta)
		{
			// true once the meta file is written
			bool saved = false;

			// save the metafile
			try
			{
                FileStream metastream = new FileStream(metafile, FileMode.Create, FileAccess.Write);
				// The file offset is metaoffset minus secmagic, e.g. 0x1500 - 0x1000 = 0x500. A
				// metaoffset below secmagic wraps the unsigned difference to a large offset.
				stream.Seek(this.metaoffset - secmagic, SeekOrigin.Begin);
				// read from the map the necessary amount of bytes
				byte[] buffer = new byte[this.size];
				stream.Read(buffer, 0, (int)this.size);
				// write them to our new file
				metastream.Write(buffer, 0, (int)this.size);
				metastream.Close();
				// Set only after the meta file is written. The XML note is then attempted, and if
				// it fails the result stays true.
				saved = true;
			}
			catch
			{
			}

			if (saved)
			{
				try
				{
					// Magic and Meta are written as eight hex digits; MapSize and BeginMeta are
					// decimal.
					XmlTextWriter xml = new XmlTextWriter(metafile + ".xml", Encoding.UTF8);
					xml.WriteComment("Created by Beltero");
					xml.WriteStartElement("Information");
					xml.WriteElementString("Magic", secmagic.ToString("X8"));
					xml.WriteElementString("Meta", this.metaoffset.ToString("X8"));
					xml.WriteElementString("MapSize", stream.Length.ToString());
					xml.WriteElementString("BeginMeta", beginmeta.ToString());
					xml.WriteEndElement();
					xml.Close();
				}
				catch
				{
				}
			}
			return saved;
		}

		/// <summary>
		/// meta is read from its current position. A shorter file is zero-padded up to Size. A
		/// longer one is refused before anything is written, and false is returned.
		/// </summary>
		public bool InjectMeta(FileStream map, FileStream meta, uint secmagic)
		{
			if(meta.Length > Size)
			{
				return false;
			}
			bool injected = false;
			try
			{
				map.Seek(this.metaoffset - secmagic, SeekOrigin.Begin);
				// write that many bytes into the map
				byte[] write = new byte[meta.Length];
				meta.Read(write, 0, write.Length);
				map.Write(write, 0, write.Length);
				// inject padding if needed
				if(Size != meta.Length)
				{
					write = new byte[Size - meta.Length];
					map.Write(write, 0, write.Length);
				}
				injected = true;
			}
			catch
			{
			}
			return injected;
		}

		/// <summary>
		/// There is no try here, so seek and read errors reach the caller.
		/// </summary>
		public byte[] GetMeta(FileStream stream, uint secmagic)
		{
			stream.Seek(this.metaoffset - secmagic, SeekOrigin.Begin);
			byte[] buffer = new byte[this.size];
			stream.Read(buffer, 0, (int)this.size);
			return buffer;
		}

		public string Filename
		{
			get { return this.filename; }
			set { this.filename = value; }
		}

		public long Offset
		{
			get { return this.offset; }
		}

		public uint MetaOffset
		{
			get { return this.metaoffset; }
			set { this.metaoffset = value; }
		}

		public void SetMetaOffset(uint meta)
		{
			this.metaoffset = meta;
		}

		public uint Size
		{
			get { return this.size; }
			set { this.size = value; }
		}

		public uint Ident
		{
			get { return this.ident; }
		}

		public string Tag
		{
			get { return this.tagclass; }
			set { this.tagclass = value; }
		}

		public void SetTag(string tag)
		{
			this.tagclass = tag;
		}

	}
}
