/*
 * Shows a colour built from three red, green and blue text boxes, which can be read as fractions
 * of one ("float"), as hex or as decimal. Any text edit or type click runs Preview. Preview parses
 * the boxes in the checked format and paints the preview label with that colour and its inverse as
 * text colour. Switching the type rewrites the three texts from the old format to the new one
 * through convertColor, using lastSelected as the old format. Clicking the preview opens a colour
 * dialog and writes the chosen colour back in the current format.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

namespace Example
{
	public class ShowColor : System.Windows.Forms.Form
	{
		private System.Windows.Forms.GroupBox previewGroupBox;
		private System.Windows.Forms.Label redLabel;
		private System.Windows.Forms.Label greenLabel;
		private System.Windows.Forms.Label blueLabel;
		private System.Windows.Forms.TextBox redTextBox;
		private System.Windows.Forms.TextBox greenTextBox;
		private System.Windows.Forms.TextBox blueTextBox;
		private System.Windows.Forms.GroupBox typeGroupBox;
		private System.Windows.Forms.RadioButton floatRadioButton;
		private System.Windows.Forms.RadioButton hexRadioButton;
		private System.Windows.Forms.Label previewLabel;
		private System.Windows.Forms.ColorDialog previewColorDialog;
		private System.Windows.Forms.RadioButton decimalRadioButton;
		private System.ComponentModel.Container components = null;
		/// <summary>
		/// Holds the format the texts were last written in, as one of convertColor's keys "float",
		/// "hex" or "number". It starts as "float" because the designer checks floatRadioButton.
		/// </summary>
		private string lastSelected = "float";

		// Constructor
		public ShowColor()
		{
			InitializeComponent();
		}

		// Clean up any resources being used
		protected override void Dispose( bool disposing )
		{
			// The designer's components are released only on an explicit Dispose, not from the
			// finalizer.
			if( disposing )
				if(components != null)
					components.Dispose();
			base.Dispose( disposing );
		}

		#region Windows Form Designer generated code
		// Required method for Designer support - do not modify
		// the contents of this method with the code editor
		private void InitializeComponent()
		{
			System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(ShowColor));
			this.previewGroupBox = new System.Windows.Forms.GroupBox();
			this.previewLabel = new System.Windows.Forms.Label();
			this.redLabel = new System.Windows.Forms.Label();
			this.greenLabel = new System.Windows.Forms.Label();
			this.blueLabel = new System.Windows.Forms.Label();
			this.redTextBox = new System.Windows.Forms.TextBox();
			this.greenTextBox = new System.Windows.Forms.TextBox();
			this.blueTextBox = new System.Windows.Forms.TextBox();
			this.typeGroupBox = new System.Windows.Forms.GroupBox();
			this.decimalRadioButton = new System.Windows.Forms.RadioButton();
			this.hexRadioButton = new System.Windows.Forms.RadioButton();
			this.floatRadioButton = new System.Windows.Forms.RadioButton();
			this.previewColorDialog = new System.Windows.Forms.ColorDialog();
			this.previewGroupBox.SuspendLayout();
			this.typeGroupBox.SuspendLayout();
			this.SuspendLayout();
			// 
			// previewGroupBox
			// 
			this.previewGroupBox.Controls.Add(this.previewLabel);
			this.previewGroupBox.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.previewGroupBox.Location = new System.Drawing.Point(16, 88);
			this.previewGroupBox.Name = "previewGroupBox";
			this.previewGroupBox.Size = new System.Drawing.Size(248, 80);
			this.previewGroupBox.TabIndex = 0;
			this.previewGroupBox.TabStop = false;
			this.previewGroupBox.Text = "Preview";
			// 
			// previewLabel
			// 
			this.previewLabel.BackColor = System.Drawing.Color.White;
			this.previewLabel.ForeColor = System.Drawing.Color.Black;
			this.previewLabel.Location = new System.Drawing.Point(8, 16);
			this.previewLabel.Name = "previewLabel";
			this.previewLabel.Size = new System.Drawing.Size(232, 56);
			this.previewLabel.TabIndex = 0;
			this.previewLabel.Text = "Click here to change color";
			this.previewLabel.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			this.previewLabel.Click += new System.EventHandler(this.previewLabel_Click);
			// 
			// redLabel
			// 
			this.redLabel.AutoSize = true;
			this.redLabel.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.redLabel.Location = new System.Drawing.Point(16, 8);
			this.redLabel.Name = "redLabel";
			this.redLabel.Size = new System.Drawing.Size(28, 16);
			this.redLabel.TabIndex = 1;
			this.redLabel.Text = "Red:";
			// 
			// greenLabel
			// 
			this.greenLabel.AutoSize = true;
			this.greenLabel.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.greenLabel.Location = new System.Drawing.Point(16, 32);
			this.greenLabel.Name = "greenLabel";
			this.greenLabel.Size = new System.Drawing.Size(39, 16);
			this.greenLabel.TabIndex = 2;
			this.greenLabel.Text = "Green:";
			// 
			// blueLabel
			// 
			this.blueLabel.AutoSize = true;
			this.blueLabel.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.blueLabel.Location = new System.Drawing.Point(16, 56);
			this.blueLabel.Name = "blueLabel";
			this.blueLabel.Size = new System.Drawing.Size(30, 16);
			this.blueLabel.TabIndex = 3;
			this.blueLabel.Text = "Blue:";
			// 
			// redTextBox
			// 
			this.redTextBox.Location = new System.Drawing.Point(56, 8);
			this.redTextBox.Name = "redTextBox";
			this.redTextBox.Size = new System.Drawing.Size(80, 20);
			this.redTextBox.TabIndex = 4;
			this.redTextBox.Text = "1";
			this.redTextBox.TextChanged += new System.EventHandler(this.ColorTextChanged);
			// 
			// greenTextBox
			// 
			this.greenTextBox.Location = new System.Drawing.Point(56, 32);
			this.greenTextBox.Name = "greenTextBox";
			this.greenTextBox.Size = new System.Drawing.Size(80, 20);
			this.greenTextBox.TabIndex = 5;
			this.greenTextBox.Text = "1";
			this.greenTextBox.TextChanged += new System.EventHandler(this.ColorTextChanged);
			// 
			// blueTextBox
			// 
			this.blueTextBox.Location = new System.Drawing.Point(56, 56);
			this.blueTextBox.Name = "blueTextBox";
			this.blueTextBox.Size = new System.Drawing.Size(80, 20);
			this.blueTextBox.TabIndex = 6;
			this.blueTextBox.Text = "1";
			this.blueTextBox.TextChanged += new System.EventHandler(this.ColorTextChanged);
			// 
			// typeGroupBox
			// 
			this.typeGroupBox.Controls.Add(this.decimalRadioButton);
			this.typeGroupBox.Controls.Add(this.hexRadioButton);
			this.typeGroupBox.Controls.Add(this.floatRadioButton);
			this.typeGroupBox.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.typeGroupBox.Location = new System.Drawing.Point(152, 8);
			this.typeGroupBox.Name = "typeGroupBox";
			this.typeGroupBox.Size = new System.Drawing.Size(112, 72);
			this.typeGroupBox.TabIndex = 7;
			this.typeGroupBox.TabStop = false;
			this.typeGroupBox.Text = "Type:";
			// 
			// decimalRadioButton
			// 
			this.decimalRadioButton.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.decimalRadioButton.Location = new System.Drawing.Point(8, 48);
			this.decimalRadioButton.Name = "decimalRadioButton";
			this.decimalRadioButton.Size = new System.Drawing.Size(96, 16);
			this.decimalRadioButton.TabIndex = 2;
			this.decimalRadioButton.Text = "&Decimal";
			this.decimalRadioButton.Click += new System.EventHandler(this.TypeChanged);
			this.decimalRadioButton.CheckedChanged += new System.EventHandler(this.decimalRadioButton_CheckedChanged);
			// 
			// hexRadioButton
			// 
			this.hexRadioButton.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.hexRadioButton.Location = new System.Drawing.Point(8, 32);
			this.hexRadioButton.Name = "hexRadioButton";
			this.hexRadioButton.Size = new System.Drawing.Size(96, 16);
			this.hexRadioButton.TabIndex = 1;
			this.hexRadioButton.Text = "&Hex";
			this.hexRadioButton.Click += new System.EventHandler(this.TypeChanged);
			this.hexRadioButton.CheckedChanged += new System.EventHandler(this.hexRadioButton_CheckedChanged);
			// 
			// floatRadioButton
			// 
			this.floatRadioButton.Checked = true;
			this.floatRadioButton.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.floatRadioButton.Location = new System.Drawing.Point(8, 16);
			this.floatRadioButton.Name = "floatRadioButton";
			this.floatRadioButton.Size = new System.Drawing.Size(96, 16);
			this.floatRadioButton.TabIndex = 0;
			this.floatRadioButton.TabStop = true;
			this.floatRadioButton.Text = "&Float";
			this.floatRadioButton.Click += new System.EventHandler(this.TypeChanged);
			this.floatRadioButton.CheckedChanged += new System.EventHandler(this.floatRadioButton_CheckedChanged);
			// 
			// previewColorDialog
			// 
			// 
			// ShowColor
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.ClientSize = new System.Drawing.Size(280, 179);
			this.Controls.Add(this.typeGroupBox);
			this.Controls.Add(this.blueTextBox);
			this.Controls.Add(this.greenTextBox);
			this.Controls.Add(this.redTextBox);
			this.Controls.Add(this.blueLabel);
			this.Controls.Add(this.greenLabel);
			this.Controls.Add(this.redLabel);
			this.Controls.Add(this.previewGroupBox);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedToolWindow;
			this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
			this.MaximizeBox = false;
			this.Name = "ShowColor";
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "ShowColor";
			this.previewGroupBox.ResumeLayout(false);
			this.typeGroupBox.ResumeLayout(false);
			this.ResumeLayout(false);

		}
		#endregion
		/// <summary>
		/// sets the preview etc...
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void previewLabel_Click(object sender, System.EventArgs e)
		{
			// The dialog opens on the colour already shown, so cancelling leaves everything
			// unchanged.
			this.previewColorDialog.Color = this.previewLabel.BackColor;
			if(this.previewColorDialog.ShowDialog() == DialogResult.OK)
			{
				this.previewLabel.BackColor = this.previewColorDialog.Color;
				int		red		= this.previewLabel.BackColor.R;
				int		green	= this.previewLabel.BackColor.G;
				int		blue	= this.previewLabel.BackColor.B;
				// Each text component is 255 minus the background one, e.g. a background of 200
				// gives 55, so the label text stays readable on any colour.
				this.previewLabel.ForeColor = Color.FromArgb(255 - red, 255 - green, 255 - blue);
				if(this.floatRadioButton.Checked)
				{
					// Fractions of 255, e.g. 128 gives about 0.502, printed in full so that Preview
					// parses back the same component.
					this.redTextBox.Text   = ((float)red/255).ToString("R");
					this.greenTextBox.Text = ((float)green/255).ToString("R");
					this.blueTextBox.Text =  ((float)blue/255).ToString("R");
				}
				else if(this.hexRadioButton.Checked)
				{
					// "X2" pads to two upper-case digits, e.g. 10 becomes "0A".
					this.redTextBox.Text   = red.ToString("X2");
					this.greenTextBox.Text = green.ToString("X2");
					this.blueTextBox.Text =	 blue.ToString("X2");
				}
				else
				{
					this.redTextBox.Text   = red.ToString();
					this.greenTextBox.Text = green.ToString();
					this.blueTextBox.Text =	 blue.ToString();
				}
			}
		}
		/// <summary>
		/// Turns the three texts into the preview colour with alpha fixed at 255. If a text does
		/// not parse, or a component lands outside 0 to 255, the label keeps its old colours and
		/// only the window title reports the error.
		/// </summary>
		public void Preview()
		{
			int		alpha		= 255;
			int		red			=	0;
			int		green		=	0;
			int		blue		=	0;
			bool	error		=	false;
			try
			{
				if(this.floatRadioButton.Checked)
				{

					// The fraction is scaled and truncated, e.g. "0.5" gives 127.5, which becomes
					// 127. The default texts of "1" give 255 each, the white the designer starts
					// with.
					red		= (int)(float.Parse(this.redTextBox.Text)*255);
					green	= (int)(float.Parse(this.greenTextBox.Text)*255);
					blue	= (int)(float.Parse(this.blueTextBox.Text)*255);
				}
				else if(this.hexRadioButton.Checked)
				{
					// A leading "0x" is removed before parsing, so "0xFF" and "FF" both give 255.
					red	 = int.Parse(this.redTextBox.Text.Replace("0x",""), System.Globalization.NumberStyles.HexNumber);
					green = int.Parse(this.greenTextBox.Text.Replace("0x",""), System.Globalization.NumberStyles.HexNumber);
					blue = int.Parse(this.blueTextBox.Text.Replace("0x",""), System.Globalization.NumberStyles.HexNumber);
				}
				else
				{
					red		= int.Parse(this.redTextBox.Text);
					green	= int.Parse(this.greenTextBox.Text);
					blue	= int.Parse(this.blueTextBox.Text);
				}
			}
			catch
			{
				// Any parse failure, such as an empty box, skips the painting step below.
				error = true;
			}
			if(!error)
			{
				try
				{
					// Color.FromArgb throws for a value outside 0 to 255, e.g. a float text of
					// "1.5" gives 382. That throw is caught as an error.
					this.previewLabel.BackColor = Color.FromArgb(alpha, red, green, blue);
					this.previewLabel.ForeColor = Color.FromArgb(alpha, 255-red, 255-green, 255-blue);
				}
				catch
				{
					error = true;
				}
			}
			// The title is the only error signal, and it is cleared by the next successful
			// preview.
			if(error)
			{
				this.Text = "ShowColor - Error" ;
			}
			else
			{
				this.Text = "ShowColor" ;
			}
		}
		#region Event Handlers

		private void hexRadioButton_CheckedChanged(object sender, System.EventArgs e)
		{
			// The conversion reads lastSelected, which only the unchecked branch of each handler
			// updates. So the button being left must report its unchecked state before this one
			// converts.
			if(this.hexRadioButton.Checked)
			{
				this.redTextBox.Text   = convertColor(this.redTextBox.Text, this.lastSelected,	"hex");
				this.blueTextBox.Text  = convertColor(this.blueTextBox.Text, this.lastSelected,	"hex");
				this.greenTextBox.Text = convertColor(this.greenTextBox.Text, this.lastSelected,	"hex");
			}
			else
				this.lastSelected = "hex";
		}
		private void floatRadioButton_CheckedChanged(object sender, System.EventArgs e)
		{
			if(this.floatRadioButton.Checked)
			{
				this.redTextBox.Text   = convertColor(this.redTextBox.Text, this.lastSelected,	"float");
				this.blueTextBox.Text  = convertColor(this.blueTextBox.Text, this.lastSelected,	"float");
				this.greenTextBox.Text = convertColor(this.greenTextBox.Text, this.lastSelected,	"float");
			}
			else
				this.lastSelected = "float";
		}
		private void decimalRadioButton_CheckedChanged(object sender, System.EventArgs e)
		{
			if(this.decimalRadioButton.Checked)
			{
				this.redTextBox.Text   = convertColor(this.redTextBox.Text, this.lastSelected,	"number");
				this.blueTextBox.Text  = convertColor(this.blueTextBox.Text, this.lastSelected,	"number");
				this.greenTextBox.Text = convertColor(this.greenTextBox.Text, this.lastSelected,	"number");
			}
			else
				this.lastSelected = "number";
		}
		#endregion
		/// <summary>
		/// converts a value from one format to another
		/// </summary>
		/// <param name="number"></param>
		/// <param name="from"></param>
		/// <param name="to"></param>
		/// <returns></returns>
		#region Color Conversion Function
		private string convertColor(string number, string from, string to)
		{
			// Converts one component text between the three formats, e.g. float "0.5" to hex "7F",
			// or decimal "255" to float "1". It returns "0" for an unknown format pair or for text
			// that does not parse.
			try
			{
				switch(from)
				{
					case "float":
						switch(to)
						{
							case "float":
								return number;
							case "hex":
								// Truncates like Preview does, e.g. "0.5" becomes 127, which is
								// "7F".
								return ((int)(float.Parse(number)*255)).ToString("X2");
							case "number":
								return ((int)(float.Parse(number)*255)).ToString();

						}
						break;
					case "hex":
						switch(to)
						{
							case "float":
								// Reads the text as base-16, e.g. "FF" is 255, which gives 1.
								return((float)Convert.ToInt32(number,16)/255).ToString();
							case "hex":
								return number;
							case "number":
								return Convert.ToUInt32(number,16).ToString();
						}
						break;
					case "number":
						switch(to)
						{
							case "float":
								return((float)Convert.ToInt32(number)/255).ToString();
							case "hex":
								return Convert.ToUInt32(number).ToString("X2");
							case "number":
								return number;

						}
						break;
				}

			}
			catch
			{

			}
			// Reached after any caught exception or an unmatched format, so a bad text becomes "0"
			// in the new format.
			return "0";
		}
		#endregion
		#region TextBox Event Handlers
		/// <summary>
		/// Wired to the Click of all three type buttons, so the preview is rebuilt from the texts
		/// as they stand after the switch.
		/// </summary>
		private void TypeChanged(object sender, System.EventArgs e)
		{
			Preview();
		}

		/// <summary>
		/// Shared by all three text boxes, so each single edit re-parses all three components.
		/// </summary>
		private void ColorTextChanged(object sender, System.EventArgs e)
		{
			Preview();
		}
		#endregion
		/// <summary>
		/// Lets other code show a colour given as fractions of one, e.g. 1, 0, 0 for pure red.
		/// </summary>
		public void Preview(float red, float green, float blue)
		{
			// Float is checked first, so the three texts are not converted from another format.
			this.floatRadioButton.Checked = true;
			this.redTextBox.Text	= red.ToString();
			this.greenTextBox.Text	= green.ToString();
			this.blueTextBox.Text	= blue.ToString();
			// This runs once all three texts are set, so the colour and title reflect the full set
			// of values.
			Preview();
		}
	}
}
