/*
 * Lets the user pick a display colour for each of fifteen categories held by a ShowHex form, and
 * keeps those colours in the current user's registry between runs. The ShowHex passed to the
 * constructor is the shared state: its public colour fields are read by Load, written by each link
 * click and by ReadColors, and saved by WriteColors. Load copies the parent's colours onto the
 * links, and a click opens the single ColorDialog and stores the choice on both the link and the
 * matching parent field. Closing the form then writes all fifteen fields to the registry.
 * ReadColors, which no handler here calls, does the reverse and fills the parent's fields from the
 * registry when the stored set is complete.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using Microsoft.Win32;

namespace Example
{
	public class SetColors : System.Windows.Forms.Form
	{
		/// <summary>
		/// One dialog instance serves all fifteen links, so it reopens preset to whichever colour
		/// was picked last, not to the colour of the link that was clicked.
		/// </summary>
		private System.Windows.Forms.ColorDialog colorDialog;
		/// <summary>
		/// Each link's Text is also the key that changeColor_LinkClicked matches to pick the parent
		/// field, so the label text and the switch cases must stay identical.
		/// </summary>
		private System.Windows.Forms.LinkLabel greflexiveCount;
		private System.Windows.Forms.LinkLabel greflexiveOffset;
		private System.Windows.Forms.LinkLabel reflexiveCount;
		private System.Windows.Forms.LinkLabel reflexiveOffset;
		private System.Windows.Forms.LinkLabel gIdent;
		private System.Windows.Forms.LinkLabel ident;
		private System.Windows.Forms.LinkLabel int16;
		private System.Windows.Forms.LinkLabel int32;
		private System.Windows.Forms.LinkLabel gOffset;
		private System.Windows.Forms.LinkLabel offset;
		private System.Windows.Forms.LinkLabel gPureOffset;
		private System.Windows.Forms.LinkLabel pureOffset;
		private System.Windows.Forms.LinkLabel gTag;
		private System.Windows.Forms.LinkLabel tag;
		private System.Windows.Forms.LinkLabel error;
		/// <summary>
		/// Set once in the constructor and dereferenced by every handler and by both registry
		/// methods.
		/// </summary>
		private ShowHex parentForm;
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;

		/// <summary>
		/// Every handler reads or writes the parent's colour fields, so the form must be given a
		/// live ShowHex.
		/// </summary>
		public SetColors(ShowHex showhexForm)
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
			// Load reads this field, but it only fires when the form is first shown, which is
			// after the constructor has assigned it.
			parentForm=showhexForm;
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
			System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(SetColors));
			this.colorDialog = new System.Windows.Forms.ColorDialog();
			this.greflexiveCount = new System.Windows.Forms.LinkLabel();
			this.greflexiveOffset = new System.Windows.Forms.LinkLabel();
			this.reflexiveCount = new System.Windows.Forms.LinkLabel();
			this.reflexiveOffset = new System.Windows.Forms.LinkLabel();
			this.gIdent = new System.Windows.Forms.LinkLabel();
			this.ident = new System.Windows.Forms.LinkLabel();
			this.int16 = new System.Windows.Forms.LinkLabel();
			this.int32 = new System.Windows.Forms.LinkLabel();
			this.gOffset = new System.Windows.Forms.LinkLabel();
			this.offset = new System.Windows.Forms.LinkLabel();
			this.gPureOffset = new System.Windows.Forms.LinkLabel();
			this.pureOffset = new System.Windows.Forms.LinkLabel();
			this.gTag = new System.Windows.Forms.LinkLabel();
			this.tag = new System.Windows.Forms.LinkLabel();
			this.error = new System.Windows.Forms.LinkLabel();
			this.SuspendLayout();
			// 
			// colorDialog
			// 
			this.colorDialog.AnyColor = true;
			this.colorDialog.FullOpen = true;
			// 
			// greflexiveCount
			// 
			this.greflexiveCount.Dock = System.Windows.Forms.DockStyle.Top;
			this.greflexiveCount.Location = new System.Drawing.Point(0, 0);
			this.greflexiveCount.Name = "greflexiveCount";
			this.greflexiveCount.Size = new System.Drawing.Size(226, 24);
			this.greflexiveCount.TabIndex = 0;
			this.greflexiveCount.TabStop = true;
			this.greflexiveCount.Text = "Guessed Reflexive Count";
			this.greflexiveCount.TextAlign = System.Drawing.ContentAlignment.BottomCenter;
			this.greflexiveCount.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.changeColor_LinkClicked);
			// 
			// greflexiveOffset
			// 
			this.greflexiveOffset.Dock = System.Windows.Forms.DockStyle.Top;
			this.greflexiveOffset.Location = new System.Drawing.Point(0, 24);
			this.greflexiveOffset.Name = "greflexiveOffset";
			this.greflexiveOffset.Size = new System.Drawing.Size(226, 16);
			this.greflexiveOffset.TabIndex = 1;
			this.greflexiveOffset.TabStop = true;
			this.greflexiveOffset.Text = "Guessed Reflexive Offset";
			this.greflexiveOffset.TextAlign = System.Drawing.ContentAlignment.TopCenter;
			this.greflexiveOffset.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.changeColor_LinkClicked);
			// 
			// reflexiveCount
			// 
			this.reflexiveCount.Dock = System.Windows.Forms.DockStyle.Top;
			this.reflexiveCount.LinkColor = System.Drawing.Color.DarkViolet;
			this.reflexiveCount.Location = new System.Drawing.Point(0, 40);
			this.reflexiveCount.Name = "reflexiveCount";
			this.reflexiveCount.Size = new System.Drawing.Size(226, 16);
			this.reflexiveCount.TabIndex = 2;
			this.reflexiveCount.TabStop = true;
			this.reflexiveCount.Text = "Reflexive Count";
			this.reflexiveCount.TextAlign = System.Drawing.ContentAlignment.TopCenter;
			this.reflexiveCount.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.changeColor_LinkClicked);
			// 
			// reflexiveOffset
			// 
			this.reflexiveOffset.Dock = System.Windows.Forms.DockStyle.Top;
			this.reflexiveOffset.LinkColor = System.Drawing.Color.DeepSkyBlue;
			this.reflexiveOffset.Location = new System.Drawing.Point(0, 56);
			this.reflexiveOffset.Name = "reflexiveOffset";
			this.reflexiveOffset.Size = new System.Drawing.Size(226, 16);
			this.reflexiveOffset.TabIndex = 3;
			this.reflexiveOffset.TabStop = true;
			this.reflexiveOffset.Text = "Reflexive Offset";
			this.reflexiveOffset.TextAlign = System.Drawing.ContentAlignment.TopCenter;
			this.reflexiveOffset.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.changeColor_LinkClicked);
			// 
			// gIdent
			// 
			this.gIdent.Dock = System.Windows.Forms.DockStyle.Top;
			this.gIdent.Location = new System.Drawing.Point(0, 72);
			this.gIdent.Name = "gIdent";
			this.gIdent.Size = new System.Drawing.Size(226, 16);
			this.gIdent.TabIndex = 4;
			this.gIdent.TabStop = true;
			this.gIdent.Text = "Guessed Ident";
			this.gIdent.TextAlign = System.Drawing.ContentAlignment.TopCenter;
			this.gIdent.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.changeColor_LinkClicked);
			// 
			// ident
			// 
			this.ident.Dock = System.Windows.Forms.DockStyle.Top;
			this.ident.Location = new System.Drawing.Point(0, 88);
			this.ident.Name = "ident";
			this.ident.Size = new System.Drawing.Size(226, 16);
			this.ident.TabIndex = 5;
			this.ident.TabStop = true;
			this.ident.Text = "Ident";
			this.ident.TextAlign = System.Drawing.ContentAlignment.TopCenter;
			this.ident.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.changeColor_LinkClicked);
			// 
			// int16
			// 
			this.int16.Dock = System.Windows.Forms.DockStyle.Top;
			this.int16.LinkColor = System.Drawing.Color.DarkGreen;
			this.int16.Location = new System.Drawing.Point(0, 104);
			this.int16.Name = "int16";
			this.int16.Size = new System.Drawing.Size(226, 16);
			this.int16.TabIndex = 6;
			this.int16.TabStop = true;
			this.int16.Text = "Int16";
			this.int16.TextAlign = System.Drawing.ContentAlignment.TopCenter;
			this.int16.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.changeColor_LinkClicked);
			// 
			// int32
			// 
			this.int32.Dock = System.Windows.Forms.DockStyle.Top;
			this.int32.Location = new System.Drawing.Point(0, 120);
			this.int32.Name = "int32";
			this.int32.Size = new System.Drawing.Size(226, 16);
			this.int32.TabIndex = 7;
			this.int32.TabStop = true;
			this.int32.Text = "Int32";
			this.int32.TextAlign = System.Drawing.ContentAlignment.TopCenter;
			this.int32.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.changeColor_LinkClicked);
			// 
			// gOffset
			// 
			this.gOffset.Dock = System.Windows.Forms.DockStyle.Top;
			this.gOffset.Location = new System.Drawing.Point(0, 136);
			this.gOffset.Name = "gOffset";
			this.gOffset.Size = new System.Drawing.Size(226, 16);
			this.gOffset.TabIndex = 8;
			this.gOffset.TabStop = true;
			this.gOffset.Text = "Guessed Offset";
			this.gOffset.TextAlign = System.Drawing.ContentAlignment.TopCenter;
			this.gOffset.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.changeColor_LinkClicked);
			// 
			// offset
			// 
			this.offset.Dock = System.Windows.Forms.DockStyle.Top;
			this.offset.Location = new System.Drawing.Point(0, 152);
			this.offset.Name = "offset";
			this.offset.Size = new System.Drawing.Size(226, 16);
			this.offset.TabIndex = 9;
			this.offset.TabStop = true;
			this.offset.Text = "Offset";
			this.offset.TextAlign = System.Drawing.ContentAlignment.TopCenter;
			this.offset.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.changeColor_LinkClicked);
			// 
			// gPureOffset
			// 
			this.gPureOffset.Dock = System.Windows.Forms.DockStyle.Top;
			this.gPureOffset.Location = new System.Drawing.Point(0, 168);
			this.gPureOffset.Name = "gPureOffset";
			this.gPureOffset.Size = new System.Drawing.Size(226, 16);
			this.gPureOffset.TabIndex = 10;
			this.gPureOffset.TabStop = true;
			this.gPureOffset.Text = "Guessed Pure Offset";
			this.gPureOffset.TextAlign = System.Drawing.ContentAlignment.TopCenter;
			this.gPureOffset.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.changeColor_LinkClicked);
			// 
			// pureOffset
			// 
			this.pureOffset.Dock = System.Windows.Forms.DockStyle.Top;
			this.pureOffset.Location = new System.Drawing.Point(0, 184);
			this.pureOffset.Name = "pureOffset";
			this.pureOffset.Size = new System.Drawing.Size(226, 16);
			this.pureOffset.TabIndex = 11;
			this.pureOffset.TabStop = true;
			this.pureOffset.Text = "Pure Offset";
			this.pureOffset.TextAlign = System.Drawing.ContentAlignment.TopCenter;
			this.pureOffset.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.changeColor_LinkClicked);
			// 
			// gTag
			// 
			this.gTag.Dock = System.Windows.Forms.DockStyle.Top;
			this.gTag.Location = new System.Drawing.Point(0, 200);
			this.gTag.Name = "gTag";
			this.gTag.Size = new System.Drawing.Size(226, 16);
			this.gTag.TabIndex = 12;
			this.gTag.TabStop = true;
			this.gTag.Text = "Guessed Tag";
			this.gTag.TextAlign = System.Drawing.ContentAlignment.TopCenter;
			this.gTag.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.changeColor_LinkClicked);
			// 
			// tag
			// 
			this.tag.Dock = System.Windows.Forms.DockStyle.Top;
			this.tag.Location = new System.Drawing.Point(0, 216);
			this.tag.Name = "tag";
			this.tag.Size = new System.Drawing.Size(226, 16);
			this.tag.TabIndex = 13;
			this.tag.TabStop = true;
			this.tag.Text = "Tag";
			this.tag.TextAlign = System.Drawing.ContentAlignment.TopCenter;
			this.tag.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.changeColor_LinkClicked);
			// 
			// error
			// 
			this.error.Dock = System.Windows.Forms.DockStyle.Top;
			this.error.LinkColor = System.Drawing.Color.Firebrick;
			this.error.Location = new System.Drawing.Point(0, 232);
			this.error.Name = "error";
			this.error.Size = new System.Drawing.Size(226, 16);
			this.error.TabIndex = 14;
			this.error.TabStop = true;
			this.error.Text = "Error";
			this.error.TextAlign = System.Drawing.ContentAlignment.TopCenter;
			this.error.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.changeColor_LinkClicked);
			// 
			// SetColors
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.ClientSize = new System.Drawing.Size(226, 256);
			this.Controls.Add(this.error);
			this.Controls.Add(this.tag);
			this.Controls.Add(this.gTag);
			this.Controls.Add(this.pureOffset);
			this.Controls.Add(this.gPureOffset);
			this.Controls.Add(this.offset);
			this.Controls.Add(this.gOffset);
			this.Controls.Add(this.int32);
			this.Controls.Add(this.int16);
			this.Controls.Add(this.ident);
			this.Controls.Add(this.gIdent);
			this.Controls.Add(this.reflexiveOffset);
			this.Controls.Add(this.reflexiveCount);
			this.Controls.Add(this.greflexiveOffset);
			this.Controls.Add(this.greflexiveCount);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedToolWindow;
			this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
			this.Name = "SetColors";
			this.Text = "SetColors";
			this.Load += new System.EventHandler(this.SetColors_Load);
			this.Closing += new System.ComponentModel.CancelEventHandler(this.SetColors_Closing);
			this.ResumeLayout(false);

		}
		#endregion

		/// <summary>
		/// A click stores its colour in the parent straight away, so closing only has to persist
		/// the parent's current set, and it does so on every close.
		/// </summary>
		private void SetColors_Closing(object sender, System.ComponentModel.CancelEventArgs e)
		{
			// All fifteen values are rewritten every time, replacing whatever the key held before,
			// even when nothing was changed.
			WriteColors();
		}

		private void SetColors_Load(object sender, System.EventArgs e)
		{
			// The designer's preset link colours are replaced here by the parent's current
			// colours.
			greflexiveCount.LinkColor=parentForm.guessedReflexiveCountClr;
			greflexiveOffset.LinkColor=parentForm.guessedReflexiveOffsetClr;
			reflexiveCount.LinkColor=parentForm.reflexiveCountClr;
			reflexiveOffset.LinkColor=parentForm.reflexiveOffsetClr;
			gIdent.LinkColor=parentForm.guessedIdentClr;
			ident.LinkColor=parentForm.identClr;
			int16.LinkColor=parentForm.int16Clr;
			int32.LinkColor=parentForm.int32Clr;
			gOffset.LinkColor=parentForm.guessedOffsetClr;
			offset.LinkColor=parentForm.offsetClr;
			gPureOffset.LinkColor=parentForm.guessedPureOffsetClr;
			pureOffset.LinkColor=parentForm.pureOffsetClr;
			gTag.LinkColor=parentForm.guessedTagClr;
			tag.LinkColor=parentForm.tagClr;
			error.LinkColor=parentForm.errorClr;
		}

		private void changeColor_LinkClicked(object sender, System.Windows.Forms.LinkLabelLinkClickedEventArgs e)
		{
			// The cast relies on this handler being subscribed only by the fifteen LinkLabels in
			// InitializeComponent.
			LinkLabel label=(LinkLabel) sender;
			// Cancelling the picker leaves both the label and the parent unchanged.
			if(colorDialog.ShowDialog()==DialogResult.OK)
			{
				// The link shows the new colour even when no case below matches its text.
				label.LinkColor = colorDialog.Color;
				// The switch keys on the label's visible Text, so renaming a label in the designer
				// leaves the chosen colour on the label but never stores it in the parent form,
				// because there is no default case.
				switch(label.Text)
				{
					// Case strings must match the designer Text exactly, including capitals and
					// spaces. For example, "Guessed Reflexive Count" on greflexiveCount maps to
					// guessedReflexiveCountClr.
					case "Guessed Reflexive Count":
						parentForm.guessedReflexiveCountClr = colorDialog.Color;
						break;
					case "Guessed Reflexive Offset":
						parentForm.guessedReflexiveOffsetClr = colorDialog.Color;
						break;
					case "Reflexive Count":
						parentForm.reflexiveCountClr = colorDialog.Color;
						break;
					case "Reflexive Offset":
						parentForm.reflexiveOffsetClr = colorDialog.Color;
						break;
					case "Guessed Ident":
						parentForm.guessedIdentClr = colorDialog.Color;
						break;
					case "Ident":
						parentForm.identClr = colorDialog.Color;
						break;
					case "Int16":
						parentForm.int16Clr = colorDialog.Color;
						break;
					case "Int32":
						parentForm.int32Clr = colorDialog.Color;
						break;
					case "Guessed Offset":
						parentForm.guessedOffsetClr = colorDialog.Color;
						break;
					case "Offset":
						parentForm.offsetClr = colorDialog.Color;
						break;
					case "Guessed Pure Offset":
						parentForm.guessedPureOffsetClr = colorDialog.Color;
						break;
					case "Pure Offset":
						parentForm.pureOffsetClr = colorDialog.Color;
						break;
					case "Guessed Tag":
						parentForm.guessedTagClr = colorDialog.Color;
						break;
					case "Tag":
						parentForm.tagClr = colorDialog.Color;
						break;
					case "Error":
						parentForm.errorClr = colorDialog.Color;
						break;
				}
			}
		}
		
		public void ReadColors()
		{
			// Opened read-only, because this method only reads values. The call returns null when
			// the key does not exist yet.
			RegistryKey rk = Registry.CurrentUser.OpenSubKey(@"Software\Beltero\Colors");
			if(rk==null)
			{
				// On a first run the new key is empty, so ValueCount is 0, the block below is
				// skipped, and the parent keeps the colours it started with.
				rk=Registry.CurrentUser.CreateSubKey(@"Software\Beltero\Colors");
			}
			// Colours are loaded only when the key holds exactly 15 values, one per category.
			// Otherwise the parent keeps its current colours. Adding a category means changing
			// this count and WriteColors together.
			if(rk.ValueCount==15)
			{
				// The cast expects each value to be a registry DWORD, which is what WriteColors
				// stores, since SetValue with an int writes a DWORD.
				parentForm.guessedReflexiveCountClr=Color.FromArgb((int)rk.GetValue("guessedReflexiveCount"));
				// Fields are assigned one after another, so if a later value cannot be read, the
				// earlier fields have already been replaced.
				parentForm.guessedReflexiveOffsetClr=Color.FromArgb((int)rk.GetValue("guessedReflexiveOffset"));
				parentForm.reflexiveCountClr=Color.FromArgb((int)rk.GetValue("reflexiveCount"));
				parentForm.reflexiveOffsetClr=Color.FromArgb((int)rk.GetValue("reflexiveOffset"));
				parentForm.int16Clr=Color.FromArgb((int)rk.GetValue("int16"));
				parentForm.int32Clr=Color.FromArgb((int)rk.GetValue("int32"));
				parentForm.identClr=Color.FromArgb((int)rk.GetValue("ident"));
				parentForm.guessedIdentClr=Color.FromArgb((int)rk.GetValue("guessedIdent"));
				parentForm.guessedOffsetClr=Color.FromArgb((int)rk.GetValue("guessedOffset"));
				parentForm.offsetClr=Color.FromArgb((int)rk.GetValue("offset"));
				parentForm.guessedPureOffsetClr=Color.FromArgb((int)rk.GetValue("guessedPureOffset"));
				parentForm.pureOffsetClr=Color.FromArgb((int)rk.GetValue("pureOffset"));
				parentForm.guessedTagClr=Color.FromArgb((int)rk.GetValue("guessedTag"));
				parentForm.tagClr=Color.FromArgb((int)rk.GetValue("tag"));
				parentForm.errorClr=Color.FromArgb((int)rk.GetValue("error"));
			}
			// Both branches above leave rk non-null, so closing it here always releases a real
			// handle.
			rk.Close();
		}
		
		public void WriteColors()
		{
			// The key must be opened writable for SetValue. CreateSubKey already returns a
			// writable key.
			RegistryKey rk = Registry.CurrentUser.OpenSubKey(@"Software\Beltero\Colors",true);
			// A null result means the key is missing. CreateSubKey then makes it, along with any
			// missing parent keys.
			if(rk==null)
			{
				rk=Registry.CurrentUser.CreateSubKey(@"Software\Beltero\Colors");
			}
			// ToArgb packs alpha, red, green and blue into one int. Opaque red (255, 255, 0, 0)
			// becomes 0xFFFF0000, which is -65536, and Color.FromArgb in ReadColors turns it back
			// into the same colour. These value names must match the ones ReadColors looks up.
			rk.SetValue("guessedReflexiveCount",parentForm.guessedReflexiveCountClr.ToArgb());
			rk.SetValue("guessedReflexiveOffset",parentForm.guessedReflexiveOffsetClr.ToArgb());
			rk.SetValue("reflexiveCount",parentForm.reflexiveCountClr.ToArgb());
			rk.SetValue("reflexiveOffset",parentForm.reflexiveOffsetClr.ToArgb());
			rk.SetValue("int16",parentForm.int16Clr.ToArgb());
			rk.SetValue("int32",parentForm.int32Clr.ToArgb());
			rk.SetValue("ident",parentForm.identClr.ToArgb());
			rk.SetValue("guessedIdent",parentForm.guessedIdentClr.ToArgb());
			rk.SetValue("guessedOffset",parentForm.guessedOffsetClr.ToArgb());
			rk.SetValue("offset",parentForm.offsetClr.ToArgb());
			rk.SetValue("guessedPureOffset",parentForm.guessedPureOffsetClr.ToArgb());
			rk.SetValue("pureOffset",parentForm.pureOffsetClr.ToArgb());
			rk.SetValue("guessedTag",parentForm.guessedTagClr.ToArgb());
			rk.SetValue("tag",parentForm.tagClr.ToArgb());
			rk.SetValue("error",parentForm.errorClr.ToArgb());
			// Closing the key also flushes the values written above.
			rk.Close();
		}
	}
}
