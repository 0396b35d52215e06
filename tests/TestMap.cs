/*
 * Add keeps each item's tag, name and meta in three parallel lists, and an item's index is its
 * position in all of them. Offset and Address work out where an item's meta lies, in the file and
 * in memory, from the lengths of the metas added before it. Write lays the metas and names into a
 * zeroed buffer, then seeks back to fill in the header fields and the index, and returns the
 * file's path.
 */
using System;
using System.Collections;
using System.IO;
using System.Text;

/// <summary>
/// Builds a small map file: the 0x800-byte header, the index at 0x800 (0x800 bytes kept for it),
/// each item's meta from 0x1000 on in the order added, then the item names. Companion maps that
/// the folder lacks are written beside it, empty.
/// </summary>
public class TestMap
{
	public const uint MetaStart = 0x1000;
	/// <summary>
	/// This puts the first meta at address 0x80061000, since Address(0) = 0x1000 + SecondaryMagic.
	/// </summary>
	public const uint SecondaryMagic = 0x80061000 - MetaStart;
	public const uint Magic = 0x1000;
	public int Type = 1;
	public string Name = "test";
	public ArrayList Tags = new ArrayList();
	public ArrayList Names = new ArrayList();
	public ArrayList Metas = new ArrayList();
	uint next = MetaStart;

	public static string Dir()
	{
		string dir = Path.Combine(Path.GetTempPath(), "maptest" + Guid.NewGuid().ToString("N"));
		Directory.CreateDirectory(dir);
		return dir;
	}

	/// <summary>
	/// tag in reading order ("bitm"); returns the item's index.
	/// </summary>
	public int Add(string tag, string name, byte[] meta)
	{
		Tags.Add(tag);
		Names.Add(name);
		Metas.Add(meta);
		next += (uint)meta.Length;
		return Tags.Count - 1;
	}

	public static uint Ident(int index)
	{
		// The index goes into both halves, so index 2 gives 0xE1740000 + 0x20002 = 0xE1760002.
		return 0xE1740000 + (uint)index * 0x10001;
	}

	public uint Offset(int index)
	{
		// For example, metas of 16 and 32 bytes give Offset(2) = 0x1000 + 48 = 0x1030.
		uint offset = MetaStart;
		for (int i = 0; i < index; i++)
			offset += (uint)((byte[])Metas[i]).Length;
		return offset;
	}

	public uint Address(int index)
	{
		return Offset(index) + SecondaryMagic;
	}

	public static void Put(byte[] data, int offset, uint value)
	{
		BitConverter.GetBytes(value).CopyTo(data, offset);
	}

	/// <summary>
	/// A tag reference: the class in stored (reversed) order, then the ident.
	/// </summary>
	public static void PutTag(byte[] data, int offset, string tag, uint ident)
	{
		Encoding.ASCII.GetBytes(Reverse(tag)).CopyTo(data, offset);
		Put(data, offset + 4, ident);
	}

	public static string Reverse(string tag)
	{
		char[] c = tag.ToCharArray();
		Array.Reverse(c);
		return new string(c);
	}

	public string Write(string dir, string file)
	{
		ArrayList classes = new ArrayList();
		foreach (string tag in Tags)
			if (!classes.Contains(tag))
				classes.Add(tag);
		MemoryStream ms = new MemoryStream();
		BinaryWriter bw = new BinaryWriter(ms);
		// The zeroed first 0x1000 bytes hold the header and the index, which are filled in below
		// once the names' offset and the padded file length are known.
		bw.Write(new byte[MetaStart]);
		foreach (byte[] meta in Metas)
			bw.Write(meta);
		uint names = (uint)ms.Position;
		foreach (string name in Names)
		{
			bw.Write(Encoding.ASCII.GetBytes(name));
			bw.Write((byte)0);
		}
		while (ms.Length % 4 != 0)
			bw.Write((byte)0);
		ms.Position = 0;
		bw.Write(Encoding.ASCII.GetBytes("daeh"));
		bw.Write(8);
		bw.Write((uint)ms.Length);
		ms.Position = 0x10;
		bw.Write(0x800);
		bw.Write(MetaStart - 0x800);
		bw.Write(names - MetaStart);
		ms.Position = 0x140;
		bw.Write(Type);
		ms.Position = 0x198;
		bw.Write(Encoding.ASCII.GetBytes(Name));
		ms.Position = 0x2C4;
		bw.Write(names);
		ms.Position = 0x7FC;
		bw.Write(Encoding.ASCII.GetBytes("toof"));
		bw.Write(0x800 + 32 + Magic);
		bw.Write(classes.Count);
		bw.Write(Ident(0));
		bw.Write(Ident(0));
		bw.Write(Ident(0));
		bw.Write(0);
		bw.Write(Tags.Count);
		bw.Write(Encoding.ASCII.GetBytes("sgat"));
		// Class records of 12 bytes each, in first-seen order, follow the 32-byte index header;
		// item records of 16 bytes follow them, with the meta size in their last four bytes.
		foreach (string tag in classes)
		{
			bw.Write(Encoding.ASCII.GetBytes(Reverse(tag)));
			bw.Write(-1);
			bw.Write(-1);
		}
		for (int i = 0; i < Tags.Count; i++)
		{
			bw.Write(Encoding.ASCII.GetBytes(Reverse((string)Tags[i])));
			bw.Write(Ident(i));
			bw.Write(Address(i));
			bw.Write(((byte[])Metas[i]).Length);
		}
		string path = Path.Combine(dir, file);
		File.WriteAllBytes(path, ms.ToArray());
		string[] companions = new string[] { "shared.map", "mainmenu.map", "single_player_shared.map" };
		// Each call writes its own file before this check, so the nested writes stop once all
		// three companions exist.
		foreach (string companion in companions)
			if (!File.Exists(Path.Combine(dir, companion)))
				new TestMap().Write(dir, companion);
		return path;
	}
}
