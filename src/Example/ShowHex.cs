using System;
using System.Drawing;
using System.ComponentModel;
using System.Text;
using System.Windows.Forms;

namespace Example
{
	/// <summary>
	/// Shows an item's meta as hex rows and colours each four-byte word by what it seems to be.
	/// SetColors reads and writes the colour fields and keeps them in the registry.
	/// </summary>
	public class ShowHex : System.Windows.Forms.Form
	{
		public Color guessedReflexiveCountClr = Color.Plum;
		public Color guessedReflexiveOffsetClr = Color.LightSkyBlue;
		public Color reflexiveCountClr = Color.DarkViolet;
		public Color reflexiveOffsetClr = Color.DeepSkyBlue;
		public Color guessedIdentClr = Color.Goldenrod;
		public Color identClr = Color.DarkOrange;
		public Color int16Clr = Color.DarkGreen;
		public Color int32Clr = Color.Teal;
		public Color guessedOffsetClr = Color.CornflowerBlue;
		public Color offsetClr = Color.Blue;
		public Color guessedPureOffsetClr = Color.Tan;
		public Color pureOffsetClr = Color.Sienna;
		public Color guessedTagClr = Color.HotPink;
		public Color tagClr = Color.DeepPink;
		public Color errorClr = Color.Firebrick;

		private System.Windows.Forms.Button colorsButton;
		private System.Windows.Forms.RichTextBox hexRichTextBox;
		private Beltero.MapIndexItem item;
		private Beltero.Map halo2map;
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;

		public ShowHex(Beltero.MapIndexItem item, Beltero.Map map, MainForm parent)
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();

			this.item = item;
			this.halo2map = map;
			this.Text = "View Hex: " + item.Filename;
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if (components != null) 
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
			this.colorsButton = new System.Windows.Forms.Button();
			this.hexRichTextBox = new System.Windows.Forms.RichTextBox();
			this.SuspendLayout();
			// 
			// colorsButton
			// 
			this.colorsButton.Dock = System.Windows.Forms.DockStyle.Top;
			this.colorsButton.Location = new System.Drawing.Point(0, 0);
			this.colorsButton.Name = "colorsButton";
			this.colorsButton.Size = new System.Drawing.Size(592, 24);
			this.colorsButton.TabIndex = 0;
			this.colorsButton.Text = "Set Colors";
			this.colorsButton.Click += new System.EventHandler(this.colorsButton_Click);
			// 
			// hexRichTextBox
			// 
			this.hexRichTextBox.BackColor = System.Drawing.SystemColors.Window;
			this.hexRichTextBox.Dock = System.Windows.Forms.DockStyle.Fill;
			this.hexRichTextBox.Font = new System.Drawing.Font("Courier New", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.hexRichTextBox.Location = new System.Drawing.Point(0, 24);
			this.hexRichTextBox.Name = "hexRichTextBox";
			this.hexRichTextBox.ReadOnly = true;
			this.hexRichTextBox.Size = new System.Drawing.Size(592, 382);
			this.hexRichTextBox.TabIndex = 1;
			this.hexRichTextBox.Text = "";
			this.hexRichTextBox.WordWrap = false;
			// 
			// ShowHex
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.ClientSize = new System.Drawing.Size(592, 406);
			this.Controls.Add(this.hexRichTextBox);
			this.Controls.Add(this.colorsButton);
			this.Name = "ShowHex";
			this.Text = "View Hex";
			this.Load += new System.EventHandler(this.ShowHex_Load);
			this.ResumeLayout(false);

		}
		#endregion

		private void ShowHex_Load(object sender, System.EventArgs e)
		{
			// Keeps the defaults above unless the registry holds a full set.
			new SetColors(this).ReadColors();
		}

		private void colorsButton_Click(object sender, System.EventArgs e)
		{
			SetColors setcolors = new SetColors(this);
			setcolors.Closed += new System.EventHandler(this.setcolors_Closed);
			setcolors.Show();
		}

		private void setcolors_Closed(object sender, System.EventArgs e)
		{
			// SetColors has stored the new colours in this form's fields.
			Go();
		}

		/// <summary>
		/// Reads the meta and draws it: a row is the offset into the meta, 16 bytes and their text.
		/// </summary>
		public void Go()
		{
			byte[] meta = item.GetMeta(halo2map.stream, halo2map.SecondaryMagic);
			uint fileoffset = item.MetaOffset - halo2map.SecondaryMagic;
			// GetMeta leaves zeros where the file ends before the meta does.
			long held = halo2map.stream.Length - fileoffset;
			uint metasize = halo2map.Header.MetaSize;
			uint metastart = halo2map.Index.Item(0).MetaOffset;

			// One entry per byte: 0 is the plain colour, 1 to 15 the colour table below.
			int[] colors = new int[meta.Length];
			for (int i = 0; i + 4 <= meta.Length && i + 4 <= held; i += 4)
			{
				uint value = BitConverter.ToUInt32(meta, i);
				bool hasnext = i + 8 <= meta.Length && i + 8 <= held;
				uint next = hasnext ? BitConverter.ToUInt32(meta, i + 4) : 0;
				int color = 0;
				int nextcolor = 0;
				if (value == 0)
				{
				}
				else if (Beltero.Map.IsTag(MainForm.Reverse(Encoding.ASCII.GetString(meta, i, 4))))
				{
					if (hasnext && halo2map.Index.IdentExists(next))
					{
						color = 14;	// tagClr
						nextcolor = 6;	// identClr
					}
					else
					{
						color = 13;	// guessedTagClr
					}
				}
				else if (halo2map.Index.IdentExists(value))
				{
					color = 5;	// guessedIdentClr
				}
				else if (value < 2000 && hasnext && next >= item.MetaOffset && next < item.MetaOffset + item.Size)
				{
					color = 3;	// reflexiveCountClr
					nextcolor = 4;	// reflexiveOffsetClr
				}
				else if (value < 2000 && hasnext && next >= metastart && next < metastart + metasize)
				{
					color = 1;	// guessedReflexiveCountClr
					nextcolor = 2;	// guessedReflexiveOffsetClr
				}
				else if (value >= item.MetaOffset && value < item.MetaOffset + item.Size)
				{
					color = 10;	// offsetClr
				}
				else if (value >= metastart && value < metastart + metasize)
				{
					color = 9;	// guessedOffsetClr
				}
				else if (value >= fileoffset && value < fileoffset + item.Size)
				{
					color = 12;	// pureOffsetClr
				}
				else if (value >= 0x800 && value < halo2map.stream.Length)
				{
					// Words below the header's end are taken for numbers, not offsets.
					color = 11;	// guessedPureOffsetClr
				}
				else if (value <= 0xFFFF)
				{
					color = 7;	// int16Clr
				}
				else
				{
					color = 8;	// int32Clr
				}
				for (int b = 0; b < 4; b++)
				{
					colors[i + b] = color;
				}
				if (nextcolor != 0)
				{
					for (int b = 4; b < 8; b++)
					{
						colors[i + b] = nextcolor;
					}
					i += 4;
				}
			}
			for (long b = held < 0 ? 0 : held; b < meta.Length; b++)
			{
				colors[b] = 15;	// errorClr
			}

			Color[] table = new Color[] {
				guessedReflexiveCountClr, guessedReflexiveOffsetClr, reflexiveCountClr, reflexiveOffsetClr,
				guessedIdentClr, identClr, int16Clr, int32Clr, guessedOffsetClr, offsetClr,
				guessedPureOffsetClr, pureOffsetClr, guessedTagClr, tagClr, errorClr};
			StringBuilder rtf = new StringBuilder();
			rtf.Append("{\\rtf1\\ansi{\\fonttbl{\\f0\\fmodern Courier New;}}{\\colortbl;");
			foreach (Color c in table)
			{
				rtf.Append("\\red" + c.R + "\\green" + c.G + "\\blue" + c.B + ";");
			}
			rtf.Append("}\\f0\\fs18 ");
			for (int row = 0; row < meta.Length; row += 16)
			{
				rtf.Append("\\cf0 " + row.ToString("X8") + "  ");
				int current = 0;
				string text = "";
				for (int b = row; b < row + 16; b++)
				{
					if (b >= meta.Length)
					{
						rtf.Append("   ");
						continue;
					}
					if (colors[b] != current)
					{
						current = colors[b];
						rtf.Append("\\cf" + current + " ");
					}
					rtf.Append(meta[b].ToString("X2") + " ");
					char ch = (char)meta[b];
					if (ch == '\\' || ch == '{' || ch == '}')
					{
						text += "\\" + ch;
					}
					else
					{
						text += (ch >= ' ' && ch < 127) ? ch : '.';
					}
				}
				rtf.Append("\\cf0  " + text + "\\par\n");
			}
			rtf.Append("}");
			hexRichTextBox.Rtf = rtf.ToString();
		}
	}
}
