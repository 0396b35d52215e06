/*
 * Shows a small fixed tool window where the user types a hexadecimal offset. Clicking Lookup
 * parses the offset and passes it, with the window's progress bar, to the owning MainForm's
 * LookupOffset. The returned string is shown in the result box. The input, result and progress
 * controls are public, so other code can reach them.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

namespace Example
{
	/// <summary>
	/// Dialog that looks up an offset.
	/// </summary>
	public class Lookup : System.Windows.Forms.Form
	{
		public System.Windows.Forms.ProgressBar searchingProgressBar;
		private System.Windows.Forms.Label searchingLabel;
		private System.Windows.Forms.Label resultLabel;
		public System.Windows.Forms.TextBox resultTextBox;
		private System.Windows.Forms.Label instructLabel;
		public System.Windows.Forms.TextBox inputTextBox;
		private System.Windows.Forms.Button lookupButton;
        /// <summary>
        /// Set once by the constructor and never changed; every parsed lookup goes through it.
        /// </summary>
        MainForm parentForm;
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;

		/// <summary>
		/// parent must not be null, because each lookup calls its LookupOffset.
		/// </summary>
		public Lookup(MainForm parent)
		{
			InitializeComponent();
            this.parentForm = parent;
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
			// Runs whether or not disposing is true, so the base form always gets its own cleanup.
			base.Dispose( disposing );
		}

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
            System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(Lookup));
            this.searchingProgressBar = new System.Windows.Forms.ProgressBar();
            this.searchingLabel = new System.Windows.Forms.Label();
            this.resultLabel = new System.Windows.Forms.Label();
            this.resultTextBox = new System.Windows.Forms.TextBox();
            this.instructLabel = new System.Windows.Forms.Label();
            this.inputTextBox = new System.Windows.Forms.TextBox();
            this.lookupButton = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // searchingProgressBar
            // 
            this.searchingProgressBar.Location = new System.Drawing.Point(8, 56);
            this.searchingProgressBar.Name = "searchingProgressBar";
            this.searchingProgressBar.Size = new System.Drawing.Size(288, 16);
            this.searchingProgressBar.TabIndex = 0;
            // 
            // searchingLabel
            // 
            this.searchingLabel.AutoSize = true;
            this.searchingLabel.Location = new System.Drawing.Point(8, 40);
            this.searchingLabel.Name = "searchingLabel";
            this.searchingLabel.Size = new System.Drawing.Size(65, 16);
            this.searchingLabel.TabIndex = 1;
            this.searchingLabel.Text = "Searching...";
            // 
            // resultLabel
            // 
            this.resultLabel.AutoSize = true;
            this.resultLabel.Location = new System.Drawing.Point(8, 82);
            this.resultLabel.Name = "resultLabel";
            this.resultLabel.Size = new System.Drawing.Size(39, 16);
            this.resultLabel.TabIndex = 2;
            this.resultLabel.Text = "Result:";
            // 
            // resultTextBox
            // 
            this.resultTextBox.Location = new System.Drawing.Point(56, 80);
            this.resultTextBox.Name = "resultTextBox";
            this.resultTextBox.Size = new System.Drawing.Size(240, 20);
            this.resultTextBox.TabIndex = 3;
            this.resultTextBox.Text = "";
            // 
            // instructLabel
            // 
            this.instructLabel.AutoSize = true;
            this.instructLabel.Location = new System.Drawing.Point(8, 10);
            this.instructLabel.Name = "instructLabel";
            this.instructLabel.Size = new System.Drawing.Size(152, 16);
            this.instructLabel.TabIndex = 4;
            this.instructLabel.Text = "Enter offset to lookup (no 0x):";
            // 
            // inputTextBox
            // 
            this.inputTextBox.Location = new System.Drawing.Point(160, 8);
            this.inputTextBox.Name = "inputTextBox";
            this.inputTextBox.Size = new System.Drawing.Size(64, 20);
            this.inputTextBox.TabIndex = 1;
            this.inputTextBox.Text = "";
            // 
            // lookupButton
            // 
            this.lookupButton.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.lookupButton.Location = new System.Drawing.Point(240, 6);
            this.lookupButton.Name = "lookupButton";
            this.lookupButton.Size = new System.Drawing.Size(56, 24);
            this.lookupButton.TabIndex = 2;
            this.lookupButton.Text = "Lookup";
            this.lookupButton.Click += new EventHandler(lookupButton_Click);
            // 
            // Lookup
            // 
            this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
            this.ClientSize = new System.Drawing.Size(306, 112);
            this.Controls.Add(this.lookupButton);
            this.Controls.Add(this.inputTextBox);
            this.Controls.Add(this.instructLabel);
            this.Controls.Add(this.resultTextBox);
            this.Controls.Add(this.resultLabel);
            this.Controls.Add(this.searchingLabel);
            this.Controls.Add(this.searchingProgressBar);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedToolWindow;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Name = "Lookup";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "Lookup";
            this.ResumeLayout(false);
        }
		#endregion

        /// <summary>
        /// Run the lookup on button click
        /// </summary>
        public void lookupButton_Click(object sender, EventArgs e)
        {
            // The text is parsed as hexadecimal, e.g. "1A2B" gives 6699. Empty or non-hex text, or
            // a value over FFFFFFFF, is reported in the result box. The progress bar is passed so
            // the parent can update it.
            uint offset;
            try
            {
                offset = Convert.ToUInt32(inputTextBox.Text, 16);
            }
            catch
            {
                this.resultTextBox.Text = "Not a hexadecimal offset: " + inputTextBox.Text;
                // Returning here means the parent is never called for an entry that did not parse.
                return;
            }
            // The returned string replaces the box text, overwriting any earlier error message.
            this.resultTextBox.Text = this.parentForm.LookupOffset(offset, this.searchingProgressBar);
        }
	}
}
