/*
 * Edits plug-in files as a flat list of rows, each holding a struct name, value name, type and
 * offset text. Open replaces the list with what H2Plugin.ReadPlugin returns. Selecting a row
 * copies it into the edit boxes, and every later box change is written straight back to that row.
 * Save groups the rows by struct name and writes them as nested XML elements.
 */
using System;
using System.Collections;
using System.Drawing;
using System.ComponentModel;
using System.Text;
using System.Windows.Forms;
using System.Xml;
using PluginControl;

namespace Example
{
	/// <summary>
	/// Editor for the plug-in files that the tag values panel (H2Plugin) reads: a list of the
	/// values, boxes that edit the selected one, Add, Remove, Open and Save.
	/// </summary>
	public class PluginEditor : System.Windows.Forms.Form
	{
		private System.Windows.Forms.ListView valuesListView;
		private System.Windows.Forms.ColumnHeader structColumnHeader;
		private System.Windows.Forms.ColumnHeader nameColumnHeader;
		private System.Windows.Forms.ColumnHeader typeColumnHeader;
		private System.Windows.Forms.ColumnHeader offsetColumnHeader;
		private System.Windows.Forms.Label structLabel;
		private System.Windows.Forms.TextBox structTextBox;
		private System.Windows.Forms.Label nameLabel;
		private System.Windows.Forms.TextBox nameTextBox;
		private System.Windows.Forms.Label typeLabel;
		private System.Windows.Forms.ComboBox typeComboBox;
		private System.Windows.Forms.Label offsetLabel;
		private System.Windows.Forms.TextBox offsetTextBox;
		private System.Windows.Forms.Button addButton;
		private System.Windows.Forms.Button removeButton;
		private System.Windows.Forms.Button openButton;
		private System.Windows.Forms.Button saveButton;
		private System.Windows.Forms.OpenFileDialog pluginOpenFileDialog;
		private System.Windows.Forms.SaveFileDialog pluginSaveFileDialog;
		/// <summary>
		/// Set while the boxes are filled from the selected value, so their change events do not
		/// write half-filled boxes back to it.
		/// </summary>
		private bool filling = false;
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;

		public PluginEditor()
		{
			InitializeComponent();
			// Starts on the first type, float, so a row added before any choice still has a type.
			this.typeComboBox.SelectedIndex = 0;
			// Both dialogs open in the folder that the panel reads plug-ins from.
			this.pluginOpenFileDialog.InitialDirectory = H2Plugin.Folder;
			this.pluginSaveFileDialog.InitialDirectory = H2Plugin.Folder;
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
			this.valuesListView = new System.Windows.Forms.ListView();
			this.structColumnHeader = new System.Windows.Forms.ColumnHeader();
			this.nameColumnHeader = new System.Windows.Forms.ColumnHeader();
			this.typeColumnHeader = new System.Windows.Forms.ColumnHeader();
			this.offsetColumnHeader = new System.Windows.Forms.ColumnHeader();
			this.structLabel = new System.Windows.Forms.Label();
			this.structTextBox = new System.Windows.Forms.TextBox();
			this.nameLabel = new System.Windows.Forms.Label();
			this.nameTextBox = new System.Windows.Forms.TextBox();
			this.typeLabel = new System.Windows.Forms.Label();
			this.typeComboBox = new System.Windows.Forms.ComboBox();
			this.offsetLabel = new System.Windows.Forms.Label();
			this.offsetTextBox = new System.Windows.Forms.TextBox();
			this.addButton = new System.Windows.Forms.Button();
			this.removeButton = new System.Windows.Forms.Button();
			this.openButton = new System.Windows.Forms.Button();
			this.saveButton = new System.Windows.Forms.Button();
			this.pluginOpenFileDialog = new System.Windows.Forms.OpenFileDialog();
			this.pluginSaveFileDialog = new System.Windows.Forms.SaveFileDialog();
			this.SuspendLayout();
			// 
			// valuesListView
			// 
			this.valuesListView.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
																							  this.structColumnHeader,
																							  this.nameColumnHeader,
																							  this.typeColumnHeader,
																							  this.offsetColumnHeader});
			this.valuesListView.FullRowSelect = true;
			this.valuesListView.HideSelection = false;
			this.valuesListView.Location = new System.Drawing.Point(8, 8);
			this.valuesListView.MultiSelect = false;
			this.valuesListView.Name = "valuesListView";
			this.valuesListView.Size = new System.Drawing.Size(408, 168);
			this.valuesListView.TabIndex = 0;
			this.valuesListView.View = System.Windows.Forms.View.Details;
			this.valuesListView.SelectedIndexChanged += new System.EventHandler(this.valuesListView_SelectedIndexChanged);
			// 
			// structColumnHeader
			// 
			this.structColumnHeader.Text = "Struct";
			this.structColumnHeader.Width = 80;
			// 
			// nameColumnHeader
			// 
			this.nameColumnHeader.Text = "Name";
			this.nameColumnHeader.Width = 188;
			// 
			// typeColumnHeader
			// 
			this.typeColumnHeader.Text = "Type";
			this.typeColumnHeader.Width = 64;
			// 
			// offsetColumnHeader
			// 
			this.offsetColumnHeader.Text = "Offset";
			this.offsetColumnHeader.Width = 64;
			// 
			// structLabel
			// 
			this.structLabel.AutoSize = true;
			this.structLabel.Location = new System.Drawing.Point(8, 188);
			this.structLabel.Name = "structLabel";
			this.structLabel.Size = new System.Drawing.Size(38, 16);
			this.structLabel.TabIndex = 1;
			this.structLabel.Text = "Struct:";
			// 
			// structTextBox
			// 
			this.structTextBox.Location = new System.Drawing.Point(56, 184);
			this.structTextBox.Name = "structTextBox";
			this.structTextBox.Size = new System.Drawing.Size(96, 20);
			this.structTextBox.TabIndex = 2;
			this.structTextBox.Text = "Main";
			this.structTextBox.TextChanged += new System.EventHandler(this.ValueBoxChanged);
			// 
			// nameLabel
			// 
			this.nameLabel.AutoSize = true;
			this.nameLabel.Location = new System.Drawing.Point(160, 188);
			this.nameLabel.Name = "nameLabel";
			this.nameLabel.Size = new System.Drawing.Size(38, 16);
			this.nameLabel.TabIndex = 3;
			this.nameLabel.Text = "Name:";
			// 
			// nameTextBox
			// 
			this.nameTextBox.Location = new System.Drawing.Point(208, 184);
			this.nameTextBox.Name = "nameTextBox";
			this.nameTextBox.Size = new System.Drawing.Size(208, 20);
			this.nameTextBox.TabIndex = 4;
			this.nameTextBox.Text = "";
			this.nameTextBox.TextChanged += new System.EventHandler(this.ValueBoxChanged);
			// 
			// typeLabel
			// 
			this.typeLabel.AutoSize = true;
			this.typeLabel.Location = new System.Drawing.Point(8, 216);
			this.typeLabel.Name = "typeLabel";
			this.typeLabel.Size = new System.Drawing.Size(34, 16);
			this.typeLabel.TabIndex = 5;
			this.typeLabel.Text = "Type:";
			// 
			// typeComboBox
			// 
			this.typeComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.typeComboBox.Items.AddRange(new object[] {
															  "float",
															  "int32",
															  "int16",
															  "byte"});
			this.typeComboBox.Location = new System.Drawing.Point(56, 212);
			this.typeComboBox.Name = "typeComboBox";
			this.typeComboBox.Size = new System.Drawing.Size(96, 21);
			this.typeComboBox.TabIndex = 6;
			this.typeComboBox.SelectedIndexChanged += new System.EventHandler(this.ValueBoxChanged);
			// 
			// offsetLabel
			// 
			this.offsetLabel.AutoSize = true;
			this.offsetLabel.Location = new System.Drawing.Point(160, 216);
			this.offsetLabel.Name = "offsetLabel";
			this.offsetLabel.Size = new System.Drawing.Size(38, 16);
			this.offsetLabel.TabIndex = 7;
			this.offsetLabel.Text = "Offset:";
			// 
			// offsetTextBox
			// 
			this.offsetTextBox.Location = new System.Drawing.Point(208, 212);
			this.offsetTextBox.Name = "offsetTextBox";
			this.offsetTextBox.Size = new System.Drawing.Size(64, 20);
			this.offsetTextBox.TabIndex = 8;
			this.offsetTextBox.Text = "0";
			this.offsetTextBox.TextChanged += new System.EventHandler(this.ValueBoxChanged);
			// 
			// addButton
			// 
			this.addButton.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.addButton.Location = new System.Drawing.Point(8, 248);
			this.addButton.Name = "addButton";
			this.addButton.Size = new System.Drawing.Size(72, 24);
			this.addButton.TabIndex = 9;
			this.addButton.Text = "&Add";
			this.addButton.Click += new System.EventHandler(this.addButton_Click);
			// 
			// removeButton
			// 
			this.removeButton.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.removeButton.Location = new System.Drawing.Point(88, 248);
			this.removeButton.Name = "removeButton";
			this.removeButton.Size = new System.Drawing.Size(72, 24);
			this.removeButton.TabIndex = 10;
			this.removeButton.Text = "&Remove";
			this.removeButton.Click += new System.EventHandler(this.removeButton_Click);
			// 
			// openButton
			// 
			this.openButton.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.openButton.Location = new System.Drawing.Point(264, 248);
			this.openButton.Name = "openButton";
			this.openButton.Size = new System.Drawing.Size(72, 24);
			this.openButton.TabIndex = 11;
			this.openButton.Text = "&Open...";
			this.openButton.Click += new System.EventHandler(this.openButton_Click);
			// 
			// saveButton
			// 
			this.saveButton.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.saveButton.Location = new System.Drawing.Point(344, 248);
			this.saveButton.Name = "saveButton";
			this.saveButton.Size = new System.Drawing.Size(72, 24);
			this.saveButton.TabIndex = 12;
			this.saveButton.Text = "&Save...";
			this.saveButton.Click += new System.EventHandler(this.saveButton_Click);
			// 
			// pluginOpenFileDialog
			// 
			this.pluginOpenFileDialog.DefaultExt = "xml";
			this.pluginOpenFileDialog.Filter = "Plugin Files (*.xml)|*.xml";
			this.pluginOpenFileDialog.Title = "Open plugin...";
			// 
			// pluginSaveFileDialog
			// 
			this.pluginSaveFileDialog.DefaultExt = "xml";
			this.pluginSaveFileDialog.Filter = "Plugin Files (*.xml)|*.xml";
			this.pluginSaveFileDialog.Title = "Save plugin to...";
			// 
			// PluginEditor
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.ClientSize = new System.Drawing.Size(424, 282);
			this.Controls.Add(this.saveButton);
			this.Controls.Add(this.openButton);
			this.Controls.Add(this.removeButton);
			this.Controls.Add(this.addButton);
			this.Controls.Add(this.offsetTextBox);
			this.Controls.Add(this.offsetLabel);
			this.Controls.Add(this.typeComboBox);
			this.Controls.Add(this.typeLabel);
			this.Controls.Add(this.nameTextBox);
			this.Controls.Add(this.nameLabel);
			this.Controls.Add(this.structTextBox);
			this.Controls.Add(this.structLabel);
			this.Controls.Add(this.valuesListView);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedToolWindow;
			this.Name = "PluginEditor";
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
			this.Text = "Plugin Editor";
			this.ResumeLayout(false);

		}
		#endregion

		/// <summary>
		/// Fills the boxes from the selected value.
		/// </summary>
		private void valuesListView_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			if (valuesListView.SelectedItems.Count == 1)
			{
				ListViewItem item = valuesListView.SelectedItems[0];
				filling = true;
				structTextBox.Text = item.SubItems[0].Text;
				nameTextBox.Text = item.SubItems[1].Text;
				typeComboBox.SelectedItem = item.SubItems[2].Text;
				offsetTextBox.Text = item.SubItems[3].Text;
				filling = false;
			}
		}

		/// <summary>
		/// Any box edit is written to the selected value at once.
		/// </summary>
		private void ValueBoxChanged(object sender, System.EventArgs e)
		{
			// With no row selected, for example right after a removal, edits only change the
			// boxes, and Add then uses them for a new row.
			if (!filling && valuesListView.SelectedItems.Count == 1)
			{
				ListViewItem item = valuesListView.SelectedItems[0];
				item.SubItems[0].Text = structTextBox.Text;
				item.SubItems[1].Text = nameTextBox.Text;
				// Text, not SelectedItem, is copied; for this drop-down list it is the chosen
				// type's name.
				item.SubItems[2].Text = typeComboBox.Text;
				item.SubItems[3].Text = offsetTextBox.Text;
			}
		}

		/// <summary>
		/// Adds a value made of the boxes and selects it.
		/// </summary>
		private void addButton_Click(object sender, System.EventArgs e)
		{
			// The row copies the boxes' current text, so adding twice without edits gives two
			// identical rows, and nothing checks for duplicates.
			ListViewItem item = new ListViewItem(new string[] {structTextBox.Text, nameTextBox.Text, typeComboBox.Text, offsetTextBox.Text});
			valuesListView.Items.Add(item);
			// Selecting the new row fires the list's selection handler, which refills the boxes
			// with the same values.
			item.Selected = true;
		}

		private void removeButton_Click(object sender, System.EventArgs e)
		{
			if (valuesListView.SelectedItems.Count == 1)
			{
				// The boxes keep the removed row's values, so pressing Add puts it back at the end
				// of the list.
				valuesListView.Items.Remove(valuesListView.SelectedItems[0]);
			}
		}

		/// <summary>
		/// Lists the values of a plug-in file, read by the panel's own reader.
		/// </summary>
		private void openButton_Click(object sender, System.EventArgs e)
		{
			if (pluginOpenFileDialog.ShowDialog() == DialogResult.OK)
			{
				valuesListView.Items.Clear();
				foreach (H2Plugin.TAG_STRUCT tagStruct in H2Plugin.ReadPlugin(pluginOpenFileDialog.FileName))
				{
					foreach (H2Plugin.TAG_VALUE tagValue in tagStruct.values)
					{
						// Offsets are shown as hex with no prefix, for example 26 becomes 1A, and
						// Save writes this text back unchanged.
						valuesListView.Items.Add(new ListViewItem(new string[] {tagStruct.name, tagValue.name, tagValue.type, tagValue.offset.ToString("X")}));
					}
				}
				// The save dialog is preset to the opened file, so by default saving overwrites
				// it.
				pluginSaveFileDialog.FileName = pluginOpenFileDialog.FileName;
			}
		}

		/// <summary>
		/// Writes the values as a plug-in file, one struct element per struct name, in the order
		/// the names first appear in the list.
		/// </summary>
		private void saveButton_Click(object sender, System.EventArgs e)
		{
			if (pluginSaveFileDialog.ShowDialog() == DialogResult.OK)
			{
				// item.Text is the first column, the struct name, and the ArrayList keeps the
				// order in which names are first seen.
				ArrayList names = new ArrayList();
				foreach (ListViewItem item in valuesListView.Items)
				{
					if (!names.Contains(item.Text))
					{
						names.Add(item.Text);
					}
				}
				// The writer creates or overwrites the chosen file. No WriteStartDocument call is
				// made, so the output starts directly with the plugin element.
				XmlTextWriter xml = new XmlTextWriter(pluginSaveFileDialog.FileName, Encoding.UTF8);
				xml.Formatting = Formatting.Indented;
				xml.IndentChar = '\t';
				xml.Indentation = 1;
				xml.WriteStartElement("plugin");
				foreach (string name in names)
				{
					xml.WriteStartElement("struct");
					xml.WriteAttributeString("name", name);
					// Rows Main/a, Sub/b, Main/c give a Main struct holding a and c, then a Sub
					// struct holding b; within one struct the rows keep their list order.
					foreach (ListViewItem item in valuesListView.Items)
					{
						if (item.Text == name)
						{
							xml.WriteStartElement("value");
							xml.WriteAttributeString("name", item.SubItems[1].Text);
							xml.WriteAttributeString("type", item.SubItems[2].Text);
							// Type and offset are written exactly as typed, with no check that
							// they parse.
							xml.WriteAttributeString("offset", item.SubItems[3].Text);
							xml.WriteEndElement();
						}
					}
					xml.WriteEndElement();
				}
				xml.WriteEndElement();
				xml.Close();
			}
		}
	}
}
