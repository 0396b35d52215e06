/*
 * Reads one fixed-size binary record into fields, writes them back at the same offset, and
 * exchanges them with a positional XML file. Read must run first: it records the offset Write
 * seeks to and creates the arrays and bitmap dependency that LoadFromXML fills.
 */
using System;
using System.IO;
using System.Text;
using System.Xml;
using Beltero;

namespace Halo2
{
	public class MatgmmItem
	{
		const int count = 9;

		int _value;
		MetaDependency bitmap;
		
		string[] names;
		string[] descriptions;

		string scenario;

		int nextvalue;
		bool locked;

		int teamoptions;
		int unknown;
		int unknown2;

		/// <summary>
		/// Stream position where Read started; Write seeks back here so the record is overwritten
		/// in place.
		/// </summary>
		long offset = 0;

		public MatgmmItem()
		{
		}

		public MatgmmItem(ref BinaryReader br)
			: this()
		{
			Read(ref br);
		}

		public void Read(ref BinaryReader br)
		{
			offset = br.BaseStream.Position;

			_value = br.ReadInt32();
			
			bitmap = new MetaDependency(ref br);

			names = new string[count];
			for(int i = 0; i < count; i++)
				names[i] = ReadUnicode(ref br, 64);

			descriptions = new string[count];
			for(int i = 0; i < count; i++)
				descriptions[i] = ReadUnicode(ref br, 256);

			// The scenario field takes 256 bytes whatever MapIndex.ReadString consumed, so the
			// position is reset from its start.
			long pos = br.BaseStream.Position;
			scenario = MapIndex.ReadString(ref br);
			br.BaseStream.Position = pos + 256;

			nextvalue = br.ReadInt32();
			// Only a stored 1 reads as locked; Write stores 1 or 0.
			locked = (br.ReadInt32() == 1);

			teamoptions = br.ReadInt32();
			unknown = br.ReadInt32();
			unknown2 = br.ReadInt32();

			// Jumps to the fixed 0xC64-byte (3172) record end; the fields above take 3160 bytes
			// plus what the dependency reads.
			br.BaseStream.Position = offset + 0xC64;
		}

		public void Write(ref BinaryWriter bw)
		{
			// Nothing is written after unknown2, so bytes up to offset + 0xC64 keep their existing
			// content.
			bw.BaseStream.Position = offset;

			bw.Write(_value);
			bitmap.Write(ref bw);
			
			for(int i = 0; i < count; i++)
				WriteUnicode(ref bw, names[i], 64);
			for(int i = 0; i < count; i++)
				WriteUnicode(ref bw, descriptions[i], 256);

			WriteString(ref bw, scenario, 256);

			bw.Write(nextvalue);
			bw.Write(locked ? 1 : 0);
			
			bw.Write(teamoptions);
			bw.Write(unknown);
			bw.Write(unknown2);
		}

		public string LoadFromXML(string filename)
		{
			XmlDocument doc = new XmlDocument();
			doc.XmlResolver = null;
			doc.Load(filename);

			XmlNode node = doc.DocumentElement;
			XmlNodeList nodes = node.ChildNodes;

			string path = "";

			// Nodes are read by position, not by element name: 0 value, 1 bitmap ident in hex, 2
			// to 10 names, 11 to 19 descriptions, 20 scenario, 21 to 25 the trailing ints.
			_value = int.Parse(nodes[0].InnerText);
			bitmap.Ident = int.Parse(nodes[1].InnerText, System.Globalization.NumberStyles.HexNumber);
			
			for(int i = 0; i < count; i++)
				names[i] = nodes[2+i].InnerText;
			for(int i = 0; i < count; i++)
				descriptions[i] = nodes[11+i].InnerText;

			scenario = nodes[20].InnerText;

			nextvalue = int.Parse(nodes[21].InnerText);
			locked = (nodes[22].InnerText == "1");

			teamoptions = int.Parse(nodes[23].InnerText);
			unknown = int.Parse(nodes[24].InnerText);
			unknown2 = int.Parse(nodes[25].InnerText);
			
			// An optional 27th node names a file relative to the XML file's directory; with 26
			// nodes an empty path is returned.
			if(nodes.Count == 27)
				path = Path.Combine(Path.GetDirectoryName(filename), nodes[26].InnerText);

			return path;
		}

		public void SaveToXML(string filename)
		{
			// Elements follow the order LoadFromXML reads, 26 in all, so the file loads back.
			XmlTextWriter xml = new XmlTextWriter(filename, Encoding.Unicode);
			xml.IndentChar = ' ';
			xml.Indentation = 2;
			xml.Formatting = Formatting.Indented;

			xml.WriteStartDocument();
			xml.WriteStartElement("map");

			xml.WriteElementString("value", _value.ToString());
			xml.WriteElementString("bitmap", bitmap.Ident.ToString("X8"));

			for(int i = 0; i < count; i++)
				xml.WriteElementString("name", names[i]);
			for(int i = 0; i < count; i++)
				xml.WriteElementString("description", descriptions[i]);

			xml.WriteElementString("scenario", scenario);
			
			xml.WriteElementString("nextvalue", nextvalue.ToString());
			xml.WriteElementString("locked", (locked ? 1 : 0).ToString());
			
			xml.WriteElementString("teamoptions", teamoptions.ToString());
			xml.WriteElementString("unknown", unknown.ToString());
			xml.WriteElementString("unknown2", unknown2.ToString());

			xml.WriteEndElement();
			xml.WriteEndDocument();
			xml.Close();
		}

		// Helpers

		public override string ToString()
		{
			// A value of -1 marks an empty record.
			if(_value != -1)
				return names[0];
			else
				return "Empty";
		}

		// Accessors

		public string[] Names
		{
			get { return names; }
			set { names = value; }
		}

		public string[] Descriptions
		{
			get { return descriptions; }
			set { descriptions = value; }
		}

		public string Scenario
		{
			get { return scenario; }
			set { scenario = value; }
		}

		public int Value
		{
			get { return _value; }
			set { _value = value; }
		}

		public int NextValue
		{
			get { return nextvalue; }
			set { nextvalue = value; }
		}

		public bool Locked
		{
			get { return locked; }
			set { locked = value; }
		}

		public long Offset
		{
			get { return offset; }
		}

		public MetaDependency Bitmap
		{
			get { return bitmap; }
		}

		public int TeamOptions
		{
			get { return teamoptions; }
			set { teamoptions = value; }
		}

		public int Unknown
		{
			get { return unknown; }
			set { unknown = value; }
		}

		public int Unknown2
		{
			get { return unknown2; }
			set { unknown2 = value; }
		}

		// Static Reader/Writer

		public static string ReadUnicode(ref BinaryReader br, int count)
		{
			UnicodeEncoding uni = new UnicodeEncoding();
			byte[] bytes = br.ReadBytes(count);
			string text = uni.GetString(bytes);
			// Cuts at the first NUL: 64 bytes holding Ab then zeros give Ab.
			if(text.IndexOf("\0") >= 0)
				text = text.Substring(0, text.IndexOf("\0"));
			return text;
		}

		public static void WriteUnicode(ref BinaryWriter bw, string text, int count)
		{
			UnicodeEncoding uni = new UnicodeEncoding();
			// The buffer starts all zero, so shorter text is padded with NULs that ReadUnicode
			// later trims.
			byte[] bytes = new byte[count];
			byte[] newbytes = uni.GetBytes(text);
			// A text longer than count bytes is cut to the field's width.
			Array.Copy(newbytes, bytes, Math.Min(newbytes.Length, count));
			bw.Write(bytes);
		}

		public static void WriteString(ref BinaryWriter bw, string text, int count)
		{
			long writeOffset = bw.BaseStream.Position;
			// The zero byte is written only when text is shorter than count; e.g. abc with count
			// 256 writes abc and a NUL, then jumps to start + 256, leaving bytes between
			// unchanged.
			if(text != "")
				bw.Write(text.ToCharArray());
			if(count > text.Length)
				bw.Write((byte)0);
			bw.BaseStream.Position = writeOffset + count;
		}
	}
}
