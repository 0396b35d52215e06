using System;
using System.Collections;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Runtime.InteropServices;
using System.Text;
using System.Windows.Forms;

namespace BitmControl
{
	/// <summary>
	/// Shows the bitmaps of a bitm tag: a list of them and a preview of the selected one's first
	/// level. Extracts and injects that level as a DDS file.
	/// </summary>
	public class H2Bitmap : System.Windows.Forms.UserControl
	{
		private System.Windows.Forms.ListBox bitmapsListBox;
		private System.Windows.Forms.Label reasonLabel;
		private System.Windows.Forms.Panel previewPanel;
		private System.Windows.Forms.PictureBox previewPictureBox;
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;

		/// <summary>
		/// The preview of the bitmap last shown; null when it cannot be shown.
		/// </summary>
		public System.Drawing.Bitmap image;

		/// <summary>
		/// One BitmapEntry for each bitmap of the tag, in the list's order.
		/// </summary>
		private ArrayList bitmaps = new ArrayList();

		private class BitmapEntry
		{
			public int Width;
			public int Height;
			public int Format;
			public int Offset;
			public int Size;
			// The map that holds the raw data; null when that companion is not open.
			public FileStream Stream;
			// Why the bitmap cannot be shown; "" when it can.
			public string Reason = "";
		}

		public H2Bitmap()
		{
			InitializeComponent();
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.bitmapsListBox = new System.Windows.Forms.ListBox();
			this.reasonLabel = new System.Windows.Forms.Label();
			this.previewPanel = new System.Windows.Forms.Panel();
			this.previewPictureBox = new System.Windows.Forms.PictureBox();
			this.previewPanel.SuspendLayout();
			this.SuspendLayout();
			// 
			// bitmapsListBox
			// 
			this.bitmapsListBox.Dock = System.Windows.Forms.DockStyle.Left;
			this.bitmapsListBox.IntegralHeight = false;
			this.bitmapsListBox.Location = new System.Drawing.Point(0, 0);
			this.bitmapsListBox.Name = "bitmapsListBox";
			this.bitmapsListBox.Size = new System.Drawing.Size(136, 96);
			this.bitmapsListBox.TabIndex = 0;
			this.bitmapsListBox.SelectedIndexChanged += new System.EventHandler(this.bitmapsListBox_SelectedIndexChanged);
			// 
			// reasonLabel
			// 
			this.reasonLabel.Dock = System.Windows.Forms.DockStyle.Top;
			this.reasonLabel.Location = new System.Drawing.Point(136, 0);
			this.reasonLabel.Name = "reasonLabel";
			this.reasonLabel.Size = new System.Drawing.Size(234, 16);
			this.reasonLabel.TabIndex = 1;
			// 
			// previewPanel
			// 
			this.previewPanel.AutoScroll = true;
			this.previewPanel.Controls.Add(this.previewPictureBox);
			this.previewPanel.Dock = System.Windows.Forms.DockStyle.Fill;
			this.previewPanel.Location = new System.Drawing.Point(136, 16);
			this.previewPanel.Name = "previewPanel";
			this.previewPanel.Size = new System.Drawing.Size(234, 80);
			this.previewPanel.TabIndex = 2;
			// 
			// previewPictureBox
			// 
			this.previewPictureBox.Location = new System.Drawing.Point(0, 0);
			this.previewPictureBox.Name = "previewPictureBox";
			this.previewPictureBox.Size = new System.Drawing.Size(16, 16);
			this.previewPictureBox.SizeMode = System.Windows.Forms.PictureBoxSizeMode.AutoSize;
			this.previewPictureBox.TabIndex = 0;
			this.previewPictureBox.TabStop = false;
			// 
			// H2Bitmap
			// 
			this.Controls.Add(this.previewPanel);
			this.Controls.Add(this.reasonLabel);
			this.Controls.Add(this.bitmapsListBox);
			this.Name = "H2Bitmap";
			this.Size = new System.Drawing.Size(370, 96);
			this.previewPanel.ResumeLayout(false);
			this.ResumeLayout(false);

		}
		#endregion

		/// <summary>
		/// Reads the bitmaps of the bitm meta at metaoffset and lists them, the first selected.
		/// The raw offset's top two bits name the map of the raw data: 0 this map, 1 mainmenu,
		/// 2 shared, 3 spshared.
		/// </summary>
		public void Read(FileStream map, int metaoffset, uint secmagic, string filename, FileStream shared, FileStream mainmenu, FileStream spshared)
		{
			FileStream[] streams = new FileStream[] { map, mainmenu, shared, spshared };
			string[] names = new string[] { "", "mainmenu.map", "shared.map", "single_player_shared.map" };
			// The reader is not closed, as that would close the map's stream.
			BinaryReader br = new BinaryReader(map);
			map.Position = metaoffset + 0x44;
			int count = br.ReadInt32();
			long offset = br.ReadUInt32() - secmagic;
			bitmaps.Clear();
			bitmapsListBox.Items.Clear();
			image = null;
			previewPictureBox.Image = null;
			reasonLabel.Text = "";
			for (int i = 0; i < count; i++)
			{
				BitmapEntry entry = new BitmapEntry();
				map.Position = offset + i * 116 + 0x04;
				entry.Width = br.ReadInt16();
				entry.Height = br.ReadInt16();
				map.Position = offset + i * 116 + 0x0C;
				entry.Format = br.ReadInt16();
				map.Position = offset + i * 116 + 0x1C;
				uint raw = br.ReadUInt32();
				map.Position = offset + i * 116 + 0x34;
				entry.Size = br.ReadInt32();
				entry.Offset = (int)(raw & 0x3FFFFFFF);
				entry.Stream = streams[raw >> 30];
				if (entry.Stream == null)
					entry.Reason = "Its data is in " + names[raw >> 30] + ", which is not open.";
				else if (FormatName(entry.Format).StartsWith("format"))
					entry.Reason = "Its " + FormatName(entry.Format) + " is not shown.";
				bitmaps.Add(entry);
				bitmapsListBox.Items.Add(i + ": " + entry.Width + "x" + entry.Height + " " + FormatName(entry.Format));
			}
			if (count > 0)
				bitmapsListBox.SelectedIndex = 0;
		}

		private void bitmapsListBox_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			if (bitmapsListBox.SelectedIndex >= 0)
				ShowPreview(bitmapsListBox.SelectedIndex);
		}

		private static string FormatName(int format)
		{
			switch (format)
			{
				case 10: return "X8R8G8B8";
				case 11: return "A8R8G8B8";
				case 14: return "DXT1";
				case 15: return "DXT3";
				case 16: return "DXT5";
			}
			return "format " + format;
		}

		private byte[] RawData(BitmapEntry entry)
		{
			byte[] data = new byte[entry.Size];
			entry.Stream.Position = entry.Offset;
			entry.Stream.Read(data, 0, data.Length);
			return data;
		}

		/// <summary>
		/// Decodes the first level of the bitmap into image, or shows why it cannot.
		/// </summary>
		public void ShowPreview(int index)
		{
			BitmapEntry entry = (BitmapEntry)bitmaps[index];
			reasonLabel.Text = entry.Reason;
			image = null;
			if (entry.Reason == "")
			{
				int[] pixels = Decode(RawData(entry), entry.Width, entry.Height, entry.Format);
				image = new Bitmap(entry.Width, entry.Height, PixelFormat.Format32bppArgb);
				BitmapData bits = image.LockBits(new Rectangle(0, 0, entry.Width, entry.Height), ImageLockMode.WriteOnly, PixelFormat.Format32bppArgb);
				Marshal.Copy(pixels, 0, bits.Scan0, pixels.Length);
				image.UnlockBits(bits);
			}
			previewPictureBox.Image = image;
		}

		/// <summary>
		/// Pixels as ARGB ints, row by row. DXT data is 4x4 blocks: DXT3 and DXT5 put 8 bytes of
		/// alpha before each 8-byte colour block.
		/// </summary>
		private static int[] Decode(byte[] data, int width, int height, int format)
		{
			int[] pixels = new int[width * height];
			if (format == 10 || format == 11)
			{
				for (int i = 0; i < pixels.Length; i++)
					pixels[i] = BitConverter.ToInt32(data, i * 4) | (format == 10 ? unchecked((int)0xFF000000) : 0);
				return pixels;
			}
			int blocksize = format == 14 ? 8 : 16;
			int pos = 0;
			int[] colors = new int[4];
			int[] alphas = new int[8];
			for (int by = 0; by < height; by += 4)
			{
				for (int bx = 0; bx < width; bx += 4)
				{
					int c0 = BitConverter.ToUInt16(data, pos + blocksize - 8);
					int c1 = BitConverter.ToUInt16(data, pos + blocksize - 6);
					uint indices = BitConverter.ToUInt32(data, pos + blocksize - 4);
					colors[0] = Rgb565(c0);
					colors[1] = Rgb565(c1);
					// DXT1 with c0 <= c1 has three colours and transparent black.
					if (c0 > c1 || format != 14)
					{
						colors[2] = Mix(colors[0], colors[1], 2, 1);
						colors[3] = Mix(colors[0], colors[1], 1, 2);
					}
					else
					{
						colors[2] = Mix(colors[0], colors[1], 1, 1);
						colors[3] = 0;
					}
					ulong alphaindices = BitConverter.ToUInt64(data, pos) >> 16;
					alphas[0] = data[pos];
					alphas[1] = data[pos + 1];
					for (int i = 2; i < 8; i++)
					{
						if (alphas[0] > alphas[1])
							alphas[i] = ((8 - i) * alphas[0] + (i - 1) * alphas[1]) / 7;
						else
							alphas[i] = i < 6 ? ((6 - i) * alphas[0] + (i - 1) * alphas[1]) / 5 : (i - 6) * 255;
					}
					for (int p = 0; p < 16; p++)
					{
						int x = bx + p % 4;
						int y = by + p / 4;
						if (x >= width || y >= height)
							continue;
						int color = colors[(indices >> (2 * p)) & 3];
						if (format == 15)
							color = (color & 0xFFFFFF) | ((data[pos + p / 2] >> (4 * (p % 2))) & 15) * 17 << 24;
						else if (format == 16)
							color = (color & 0xFFFFFF) | alphas[(int)(alphaindices >> (3 * p)) & 7] << 24;
						pixels[y * width + x] = color;
					}
					pos += blocksize;
				}
			}
			return pixels;
		}

		private static int Rgb565(int c)
		{
			int r = (c >> 11) & 31;
			int g = (c >> 5) & 63;
			int b = c & 31;
			return unchecked((int)0xFF000000) | (r << 3 | r >> 2) << 16 | (g << 2 | g >> 4) << 8 | (b << 3 | b >> 2);
		}

		/// <summary>
		/// The opaque colour (x * wx + y * wy) / (wx + wy), channel by channel.
		/// </summary>
		private static int Mix(int x, int y, int wx, int wy)
		{
			int result = unchecked((int)0xFF000000);
			for (int shift = 0; shift < 24; shift += 8)
				result |= (((x >> shift) & 255) * wx + ((y >> shift) & 255) * wy) / (wx + wy) << shift;
			return result;
		}

		/// <summary>
		/// Writes the bitmap's first level as a DDS file: the 128-byte header, then the raw data.
		/// Closes the writer.
		/// </summary>
		public void ExtractDDS(ref BinaryWriter bw, int index)
		{
			BitmapEntry entry = (BitmapEntry)bitmaps[index];
			bool dxt = entry.Format >= 14;
			bw.Write(Encoding.ASCII.GetBytes("DDS "));
			bw.Write(124);
			// caps, height, width and pixel format, with the linear size (DXT) or the pitch.
			bw.Write(dxt ? 0x81007 : 0x100F);
			bw.Write(entry.Height);
			bw.Write(entry.Width);
			bw.Write(dxt ? ((entry.Width + 3) / 4) * ((entry.Height + 3) / 4) * (entry.Format == 14 ? 8 : 16) : entry.Width * 4);
			bw.Write(new byte[52]);
			// The pixel format: a FourCC, or 32-bit RGB with alpha for A8R8G8B8.
			bw.Write(32);
			bw.Write(dxt ? 0x4 : (entry.Format == 11 ? 0x41 : 0x40));
			bw.Write(dxt ? Encoding.ASCII.GetBytes(FormatName(entry.Format)) : new byte[4]);
			bw.Write(dxt ? 0 : 32);
			bw.Write(dxt ? 0 : 0x00FF0000);
			bw.Write(dxt ? 0 : 0x0000FF00);
			bw.Write(dxt ? 0 : 0x000000FF);
			bw.Write(entry.Format == 11 ? unchecked((int)0xFF000000) : 0);
			bw.Write(0x1000);
			bw.Write(new byte[16]);
			bw.Write(RawData(entry));
			bw.Close();
		}

		/// <summary>
		/// Writes a DDS file's data over the bitmap's raw data when its width, height and format
		/// match. Closes the reader.
		/// </summary>
		/// <returns>"Bitmap injected." or why not</returns>
		public string InjectDDS(BinaryReader br, int index)
		{
			BitmapEntry entry = (BitmapEntry)bitmaps[index];
			byte[] header = br.ReadBytes(128);
			byte[] data = br.ReadBytes(entry.Size);
			br.Close();
			if (entry.Stream == null)
				return entry.Reason;
			int height = BitConverter.ToInt32(header, 12);
			int width = BitConverter.ToInt32(header, 16);
			int flags = BitConverter.ToInt32(header, 80);
			string format = "unknown";
			if ((flags & 0x4) != 0)
				format = Encoding.ASCII.GetString(header, 84, 4);
			else if (BitConverter.ToInt32(header, 88) == 32)
				format = BitConverter.ToInt32(header, 104) != 0 ? "A8R8G8B8" : "X8R8G8B8";
			if (width != entry.Width || height != entry.Height)
				return "The DDS size is " + width + "x" + height + "; the bitmap's is " + entry.Width + "x" + entry.Height + ".";
			if (format != FormatName(entry.Format))
				return "The DDS format is " + format + "; the bitmap's is " + FormatName(entry.Format) + ".";
			entry.Stream.Position = entry.Offset;
			entry.Stream.Write(data, 0, data.Length);
			return "Bitmap injected.";
		}
	}
}
