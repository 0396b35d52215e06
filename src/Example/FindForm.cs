using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

namespace Example
{
	public enum FindType { Ident, Value, Offset, MetaOffset, Filename }

	/// <summary>
	/// Finds an item by ident, meta value, offset, meta offset or filename and selects it in the
	/// main form's tree.
	/// </summary>
	public class FindForm : System.Windows.Forms.Form
	{
		private System.Windows.Forms.ComboBox typeComboBox;
		private System.Windows.Forms.TextBox valueTextBox;
		private System.Windows.Forms.Button findButton;
		MainForm parentForm;
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;

		public FindForm(MainForm parent)
		{
			InitializeComponent();
			this.parentForm = parent;
			typeComboBox.SelectedIndex = 0;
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
			this.typeComboBox = new System.Windows.Forms.ComboBox();
			this.valueTextBox = new System.Windows.Forms.TextBox();
			this.findButton = new System.Windows.Forms.Button();
			this.SuspendLayout();
			// 
			// typeComboBox
			// 
			this.typeComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			// In FindType order.
			this.typeComboBox.Items.AddRange(new object[] {
															  "Ident",
															  "Value",
															  "Offset",
															  "Meta Offset",
															  "Filename"});
			this.typeComboBox.Location = new System.Drawing.Point(8, 8);
			this.typeComboBox.Name = "typeComboBox";
			this.typeComboBox.Size = new System.Drawing.Size(88, 21);
			this.typeComboBox.TabIndex = 0;
			// 
			// valueTextBox
			// 
			this.valueTextBox.Location = new System.Drawing.Point(104, 8);
			this.valueTextBox.Name = "valueTextBox";
			this.valueTextBox.Size = new System.Drawing.Size(192, 20);
			this.valueTextBox.TabIndex = 1;
			this.valueTextBox.Text = "";
			// 
			// findButton
			// 
			this.findButton.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.findButton.Location = new System.Drawing.Point(304, 6);
			this.findButton.Name = "findButton";
			this.findButton.Size = new System.Drawing.Size(56, 24);
			this.findButton.TabIndex = 2;
			this.findButton.Text = "Find";
			this.findButton.Click += new System.EventHandler(this.findButton_Click);
			// 
			// FindForm
			// 
			this.AcceptButton = this.findButton;
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.ClientSize = new System.Drawing.Size(368, 38);
			this.Controls.Add(this.findButton);
			this.Controls.Add(this.valueTextBox);
			this.Controls.Add(this.typeComboBox);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedToolWindow;
			this.Name = "FindForm";
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
			this.Text = "Find Item";
			this.ResumeLayout(false);
		}
		#endregion

		private void findButton_Click(object sender, System.EventArgs e)
		{
			FindType type = (FindType)typeComboBox.SelectedIndex;
			if (type == FindType.Filename)
			{
				parentForm.FindItem(valueTextBox.Text, type);
				return;
			}
			uint value;
			try
			{
				// Hex, with or without "0x", e.g. "0xE1740000" or "E1740000".
				value = Convert.ToUInt32(valueTextBox.Text, 16);
			}
			catch
			{
				MessageBox.Show("Enter a hex value", "Find Item");
				return;
			}
			parentForm.FindItem(value, type);
		}
	}
}
