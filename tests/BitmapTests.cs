/*
 * Drives the bitmap view through the main form against small generated maps. Each test builds a
 * bitm item of 4x4 images, writes and opens the map, and selects the item. It then checks the
 * decoded pixels, the list text, the reason shown when nothing can be drawn, and the DDS extract
 * and inject round trip. AddBitm's layout of header, entries and raw data must match the offsets
 * the view reads. Extract and Inject both act on the bitmap currently selected in the view, so a
 * selection must come first.
 */
using System;
using System.IO;
using System.Windows.Forms;
using BitmControl;
using Example;
using Xunit;

public class BitmapTests
{
	/// <summary>
	/// One DXT1 block is 8 bytes and covers a whole 4x4 image, so this single block fills a 4x4
	/// entry; the extracted DDS is therefore 128 + 8 bytes.
	/// </summary>
	static readonly byte[] Dxt1 = new byte[] { 0x00, 0xF8, 0x1F, 0x00, 0xE4, 0, 0, 0 };

	/// <summary>
	/// Adds a bitm item of 4x4 bitmaps: the bitmaps reflexive at 0x44 points to 0x50, one
	/// 116-byte entry per bitmap, then each one's raw data, which a raw offset other than 0
	/// replaces for all.
	/// </summary>
	static int AddBitm(TestMap map, string name, short[] formats, byte[][] raws, uint rawoffset)
	{
		// The index the new item will get, read before Add so Address and Offset can be asked for
		// it while its meta is still being built.
		int index = map.Tags.Count;
		// Raw data starts after the 0x50-byte header and one 116-byte entry per bitmap; with five
		// formats that is 0x50 + 5 * 116 = 660.
		int pos = 0x50 + formats.Length * 116;
		int length = pos;
		foreach (byte[] raw in raws)
			length += raw.Length;
		// The buffer always holds every raw block, even when a non-zero rawoffset makes the
		// entries point elsewhere.
		byte[] meta = new byte[length];
		TestMap.Put(meta, 0x44, (uint)formats.Length);
		// The reflexive pointer is the item's meta address plus 0x50, not a file offset.
		TestMap.Put(meta, 0x48, map.Address(index) + 0x50);
		for (int i = 0; i < formats.Length; i++)
		{
			int e = 0x50 + i * 116;
			// Width and height, both 4.
			meta[e + 4] = 4;
			meta[e + 6] = 4;
			meta[e + 0xC] = (byte)formats[i];
			// With rawoffset 0 each entry points at the file offset of its own copied data;
			// otherwise every entry gets the same given value.
			TestMap.Put(meta, e + 0x1C, rawoffset != 0 ? rawoffset : map.Offset(index) + (uint)pos);
			TestMap.Put(meta, e + 0x34, (uint)raws[i].Length);
			raws[i].CopyTo(meta, pos);
			pos += raws[i].Length;
		}
		return map.Add("bitm", name, meta);
	}

	/// <summary>
	/// 64 bytes are 16 pixels of 4 bytes; only the first pixel is set, and the tests read bytes 11
	/// 22 33 44 back as ARGB 0x44332211.
	/// </summary>
	static byte[] Argb()
	{
		byte[] raw = new byte[64];
		raw[0] = 0x11;
		raw[1] = 0x22;
		raw[2] = 0x33;
		raw[3] = 0x44;
		return raw;
	}

	static H2Bitmap View(MainForm main)
	{
		return (H2Bitmap)Ui.Field(main, "currentH2Bitmap");
	}

	[Fact]
	public void SelectingABitmShowsItsListAndPreview()
	{
		TestMap map = new TestMap();
		// DXT3 and DXT5 blocks are 16 bytes: 8 of alpha followed by an 8-byte colour block.
		byte[] dxt3 = new byte[] { 0x5A, 0, 0, 0, 0, 0, 0, 0, 0x1F, 0x00, 0x00, 0xF8, 0x03, 0, 0, 0 };
		byte[] dxt5 = new byte[] { 0xFF, 0x00, 0x02, 0, 0, 0, 0, 0, 0x00, 0xF8, 0x1F, 0x00, 0, 0, 0, 0 };
		// The fifth entry, format 3 with 16 zero bytes, exercises the path where no image is
		// drawn.
		AddBitm(map, "ui\\logo", new short[] { 14, 15, 16, 11, 3 }, new byte[][] { Dxt1, dxt3, dxt5, Argb(), new byte[16] }, 0);
		MainForm main = Ui.Open(map.Write(TestMap.Dir(), "test.map"));
		Ui.Select(main, "ui\\logo");
		H2Bitmap view = View(main);
		ListBox list = (ListBox)Ui.Field(view, "bitmapsListBox");
		Assert.Equal(5, list.Items.Count);
		Assert.Equal("0: 4x4 DXT1", list.Items[0]);
		Assert.Equal("4: 4x4 format 3", list.Items[4]);
		// DXT1, four colours: red, blue, then 2/3 red + 1/3 blue, 1/3 red + 2/3 blue.
		Assert.Equal(unchecked((int)0xFFAA0055), view.image.GetPixel(2, 0).ToArgb());
		Assert.Equal(unchecked((int)0xFF5500AA), view.image.GetPixel(3, 0).ToArgb());
		// DXT3 keeps four colours although c0 < c1; its alpha is 4 bits.
		list.SelectedIndex = 1;
		// A 4-bit alpha n widens to n * 17, so 0xA gives 0xAA here and 0x5 gives 0x55 at the next
		// pixel.
		Assert.Equal(unchecked((int)0xAAAA0055), view.image.GetPixel(0, 0).ToArgb());
		Assert.Equal(0x550000FF, view.image.GetPixel(1, 0).ToArgb());
		// DXT5 with a0 > a1: alpha index 2 is (6 a0 + a1) / 7.
		list.SelectedIndex = 2;
		// With a0 = 255 and a1 = 0, (6 * 255 + 0) / 7 = 1530 / 7, truncated to 218, which is 0xDA.
		Assert.Equal(unchecked((int)0xDAFF0000), view.image.GetPixel(0, 0).ToArgb());
		Assert.Equal(unchecked((int)0xFFFF0000), view.image.GetPixel(1, 0).ToArgb());
		list.SelectedIndex = 3;
		Assert.Equal(0x44332211, view.image.GetPixel(0, 0).ToArgb());
		list.SelectedIndex = 4;
		Assert.Null(view.image);
		Assert.Equal("Its format 3 is not shown.", Ui.Text(view, "reasonLabel"));
		Ui.Close(main);
	}

	[Fact]
	public void RawDataWithTopBitsTwoIsReadFromShared()
	{
		// Both maps go into one folder so the opened map can find shared.map beside it.
		string dir = TestMap.Dir();
		TestMap shared = new TestMap();
		shared.Type = 3;
		shared.Add("bitm", "raw", Argb());
		shared.Write(dir, "shared.map");
		TestMap map = new TestMap();
		// The top two bits of the raw offset are binary 10, so the rest, shared.Offset(0), is read
		// from shared.map; the 64 local zero bytes are not used, so pixel 0xFF332211 can only come
		// from shared's Argb data.
		AddBitm(map, "ui\\logo", new short[] { 10 }, new byte[][] { new byte[64] }, 0x80000000 | shared.Offset(0));
		MainForm main = Ui.Open(map.Write(dir, "test.map"));
		Ui.Select(main, "ui\\logo");
		// X8R8G8B8 is opaque whatever its fourth byte.
		Assert.Equal(unchecked((int)0xFF332211), View(main).image.GetPixel(0, 0).ToArgb());
		Ui.Close(main);
	}

	[Fact]
	public void ACompanionNotOpenLeavesTheReason()
	{
		TestMap map = new TestMap();
		// A Main Menu map opens no companions.
		map.Type = 2;
		// 0x80001000 also selects shared.map, which this map type does not open, so only the
		// reason can be shown.
		AddBitm(map, "ui\\logo", new short[] { 11 }, new byte[][] { new byte[64] }, 0x80001000);
		MainForm main = Ui.Open(map.Write(TestMap.Dir(), "test.map"));
		Ui.Select(main, "ui\\logo");
		Assert.Null(View(main).image);
		Assert.Equal("Its data is in shared.map, which is not open.", Ui.Text(View(main), "reasonLabel"));
		Ui.Close(main);
	}

	static string Extract(MainForm main)
	{
		string dds = Path.Combine(TestMap.Dir(), "logo.dds");
		BinaryWriter bw = new BinaryWriter(new FileStream(dds, FileMode.Create));
		View(main).ExtractDDS(ref bw, 0);
		return dds;
	}

	static string Inject(MainForm main, string dds)
	{
		return View(main).InjectDDS(new BinaryReader(new FileStream(dds, FileMode.Open)), 0);
	}

	[Fact]
	public void ExtractThenInjectGivesBackTheSameBytes()
	{
		TestMap map = new TestMap();
		AddBitm(map, "ui\\logo", new short[] { 14 }, new byte[][] { Dxt1 }, 0);
		string path = map.Write(TestMap.Dir(), "test.map");
		MainForm main = Ui.Open(path);
		Ui.Select(main, "ui\\logo");
		string dds = Extract(main);
		byte[] file = File.ReadAllBytes(dds);
		Assert.Equal(128 + 8, file.Length);
		Assert.Equal("DDS ", System.Text.Encoding.ASCII.GetString(file, 0, 4));
		Assert.Equal("DXT1", System.Text.Encoding.ASCII.GetString(file, 84, 4));
		// Byte 132 is the first byte after the DXT1 colours; changing it makes the file differ
		// from the map, so the final comparison passes only if the inject actually wrote.
		file[132] = 0x1B;
		File.WriteAllBytes(dds, file);
		Assert.Equal("Bitmap injected.", Inject(main, dds));
		Ui.Close(main);
		byte[] raw = new byte[8];
		// With one entry the raw data lies at the item's offset plus 0x50 + 116.
		Array.Copy(File.ReadAllBytes(path), map.Offset(0) + 0x50 + 116, raw, 0, 8);
		Assert.Equal(BitConverter.ToString(file, 128), BitConverter.ToString(raw));
	}

	[Fact]
	public void InjectRefusesADdsOfAnotherSizeOrFormat()
	{
		TestMap map = new TestMap();
		AddBitm(map, "ui\\logo", new short[] { 14 }, new byte[][] { Dxt1 }, 0);
		MainForm main = Ui.Open(map.Write(TestMap.Dir(), "test.map"));
		Ui.Select(main, "ui\\logo");
		string dds = Extract(main);
		byte[] file = File.ReadAllBytes(dds);
		// DDS byte 16 is the low byte of the width field, so this turns 4x4 into 8x4.
		file[16] = 8;
		File.WriteAllBytes(dds, file);
		Assert.Equal("The DDS size is 8x4; the bitmap's is 4x4.", Inject(main, dds));
		file[16] = 4;
		// Byte 87 is the last character of the FourCC at 84, turning DXT1 into DXT5.
		file[87] = (byte)'5';
		File.WriteAllBytes(dds, file);
		Assert.Equal("The DDS format is DXT5; the bitmap's is DXT1.", Inject(main, dds));
		Ui.Close(main);
	}
}
