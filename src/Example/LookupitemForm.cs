/*
 * Shows read-only index details for one map item chosen through two linked drop-downs. LoadTags
 * must be called first: it stores the tree, whose top-level nodes are tag classes, and lists those
 * classes in the first box. Choosing a class refills the second box with that class's child node
 * texts. Choosing an item parses the index out of the child node's Tag and looks it up in the
 * parent form's loaded map. Item preselects both boxes from a given index item.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

namespace Example
{
	/// <summary>
	/// Shows the index values of an item chosen by tag class and name.
	/// </summary>
	public class LookupitemForm : System.Windows.Forms.Form
	{
		private System.Windows.Forms.ComboBox tagsComboBox;
		private System.Windows.Forms.ComboBox itemsComboBox;
		private System.Windows.Forms.Label identLabel;
		private System.Windows.Forms.TextBox identTextBox;
		private System.Windows.Forms.Label offsetLabel;
		private System.Windows.Forms.TextBox offsetTextBox;
		private System.Windows.Forms.Label valueLabel;
		private System.Windows.Forms.TextBox valueTextBox;
		private System.Windows.Forms.Label metaLabel;
		private System.Windows.Forms.TextBox metaTextBox;
		private System.Windows.Forms.Label sizeLabel;
		private System.Windows.Forms.TextBox sizeTextBox;
		/// <summary>
		/// The owning form; its halo2map supplies the index and the SecondaryMagic that the item
		/// lookup needs.
		/// </summary>
		MainForm parentForm;
		/// <summary>
		/// Set by LoadTags, and both combo handlers index into it, so neither may run before
		/// LoadTags.
		/// </summary>
		TreeView tree;
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;

		public LookupitemForm(MainForm parent)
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
			base.Dispose( disposing );
		}

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.tagsComboBox = new System.Windows.Forms.ComboBox();
			this.itemsComboBox = new System.Windows.Forms.ComboBox();
			this.identLabel = new System.Windows.Forms.Label();
			this.identTextBox = new System.Windows.Forms.TextBox();
			this.offsetLabel = new System.Windows.Forms.Label();
			this.offsetTextBox = new System.Windows.Forms.TextBox();
			this.valueLabel = new System.Windows.Forms.Label();
			this.valueTextBox = new System.Windows.Forms.TextBox();
			this.metaLabel = new System.Windows.Forms.Label();
			this.metaTextBox = new System.Windows.Forms.TextBox();
			this.sizeLabel = new System.Windows.Forms.Label();
			this.sizeTextBox = new System.Windows.Forms.TextBox();
			this.SuspendLayout();
			// 
			// tagsComboBox
			// 
			this.tagsComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.tagsComboBox.Location = new System.Drawing.Point(8, 8);
			this.tagsComboBox.Name = "tagsComboBox";
			this.tagsComboBox.Size = new System.Drawing.Size(288, 21);
			this.tagsComboBox.TabIndex = 0;
			this.tagsComboBox.SelectedIndexChanged += new System.EventHandler(this.tagsComboBox_SelectedIndexChanged);
			// 
			// itemsComboBox
			// 
			this.itemsComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.itemsComboBox.Location = new System.Drawing.Point(8, 36);
			this.itemsComboBox.Name = "itemsComboBox";
			this.itemsComboBox.Size = new System.Drawing.Size(288, 21);
			this.itemsComboBox.TabIndex = 1;
			this.itemsComboBox.SelectedIndexChanged += new System.EventHandler(this.itemsComboBox_SelectedIndexChanged);
			// 
			// identLabel
			// 
			this.identLabel.AutoSize = true;
			this.identLabel.Location = new System.Drawing.Point(8, 69);
			this.identLabel.Name = "identLabel";
			this.identLabel.Size = new System.Drawing.Size(33, 16);
			this.identLabel.TabIndex = 2;
			this.identLabel.Text = "Ident:";
			// 
			// identTextBox
			// 
			this.identTextBox.Location = new System.Drawing.Point(88, 66);
			this.identTextBox.Name = "identTextBox";
			this.identTextBox.ReadOnly = true;
			this.identTextBox.Size = new System.Drawing.Size(208, 20);
			this.identTextBox.TabIndex = 3;
			this.identTextBox.Text = "";
			// 
			// offsetLabel
			// 
			this.offsetLabel.AutoSize = true;
			this.offsetLabel.Location = new System.Drawing.Point(8, 93);
			this.offsetLabel.Name = "offsetLabel";
			this.offsetLabel.Size = new System.Drawing.Size(38, 16);
			this.offsetLabel.TabIndex = 4;
			this.offsetLabel.Text = "Offset:";
			// 
			// offsetTextBox
			// 
			this.offsetTextBox.Location = new System.Drawing.Point(88, 90);
			this.offsetTextBox.Name = "offsetTextBox";
			this.offsetTextBox.ReadOnly = true;
			this.offsetTextBox.Size = new System.Drawing.Size(208, 20);
			this.offsetTextBox.TabIndex = 5;
			this.offsetTextBox.Text = "";
			// 
			// valueLabel
			// 
			this.valueLabel.AutoSize = true;
			this.valueLabel.Location = new System.Drawing.Point(8, 117);
			this.valueLabel.Name = "valueLabel";
			this.valueLabel.Size = new System.Drawing.Size(62, 16);
			this.valueLabel.TabIndex = 6;
			this.valueLabel.Text = "Meta value:";
			// 
			// valueTextBox
			// 
			this.valueTextBox.Location = new System.Drawing.Point(88, 114);
			this.valueTextBox.Name = "valueTextBox";
			this.valueTextBox.ReadOnly = true;
			this.valueTextBox.Size = new System.Drawing.Size(208, 20);
			this.valueTextBox.TabIndex = 7;
			this.valueTextBox.Text = "";
			// 
			// metaLabel
			// 
			this.metaLabel.AutoSize = true;
			this.metaLabel.Location = new System.Drawing.Point(8, 141);
			this.metaLabel.Name = "metaLabel";
			this.metaLabel.Size = new System.Drawing.Size(66, 16);
			this.metaLabel.TabIndex = 8;
			this.metaLabel.Text = "Meta offset:";
			// 
			// metaTextBox
			// 
			this.metaTextBox.Location = new System.Drawing.Point(88, 138);
			this.metaTextBox.Name = "metaTextBox";
			this.metaTextBox.ReadOnly = true;
			this.metaTextBox.Size = new System.Drawing.Size(208, 20);
			this.metaTextBox.TabIndex = 9;
			this.metaTextBox.Text = "";
			// 
			// sizeLabel
			// 
			this.sizeLabel.AutoSize = true;
			this.sizeLabel.Location = new System.Drawing.Point(8, 165);
			this.sizeLabel.Name = "sizeLabel";
			this.sizeLabel.Size = new System.Drawing.Size(29, 16);
			this.sizeLabel.TabIndex = 10;
			this.sizeLabel.Text = "Size:";
			// 
			// sizeTextBox
			// 
			this.sizeTextBox.Location = new System.Drawing.Point(88, 162);
			this.sizeTextBox.Name = "sizeTextBox";
			this.sizeTextBox.ReadOnly = true;
			this.sizeTextBox.Size = new System.Drawing.Size(208, 20);
			this.sizeTextBox.TabIndex = 11;
			this.sizeTextBox.Text = "";
			// 
			// LookupitemForm
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.ClientSize = new System.Drawing.Size(304, 192);
			this.Controls.Add(this.sizeTextBox);
			this.Controls.Add(this.sizeLabel);
			this.Controls.Add(this.metaTextBox);
			this.Controls.Add(this.metaLabel);
			this.Controls.Add(this.valueTextBox);
			this.Controls.Add(this.valueLabel);
			this.Controls.Add(this.offsetTextBox);
			this.Controls.Add(this.offsetLabel);
			this.Controls.Add(this.identTextBox);
			this.Controls.Add(this.identLabel);
			this.Controls.Add(this.itemsComboBox);
			this.Controls.Add(this.tagsComboBox);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedToolWindow;
			this.Name = "LookupitemForm";
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
			this.Text = "Lookup Item";
			this.ResumeLayout(false);
		}
		#endregion

		/// <summary>
		/// Lists the tree's tag classes.
		/// </summary>
		public void LoadTags(ref TreeView tree)
		{
			this.tree = tree;
			foreach (TreeNode node in tree.Nodes)
			{
				tagsComboBox.Items.Add(node.Text);
			}
		}

		/// <summary>
		/// Chooses the given item's tag class, then the item.
		/// </summary>
		public void Item(Beltero.MapIndexItem item)
		{
			for (int i = 0; i < tree.Nodes.Count; i++)
			{
				// Tag nodes read "[bitm] Bitmap".
				if (tree.Nodes[i].Text.StartsWith("[" + MainForm.Reverse(item.Tag) + "]"))
				{
					tagsComboBox.SelectedIndex = i;
				}
			}
			// Setting the class above first fires tagsComboBox_SelectedIndexChanged, which refills
			// this list, so the filename can be found here. If no class matched or the name is
			// absent, IndexOf gives -1 and nothing is chosen.
			itemsComboBox.SelectedIndex = itemsComboBox.Items.IndexOf(item.Filename);
		}

		private void tagsComboBox_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			itemsComboBox.Items.Clear();
			// The first box lists the tree's top-level nodes in the same order, so its selected
			// index picks the matching tag node.
			foreach (TreeNode node in tree.Nodes[tagsComboBox.SelectedIndex].Nodes)
			{
				itemsComboBox.Items.Add(node.Text);
			}
		}

		private void itemsComboBox_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			// Clearing the list also lands here, with nothing chosen.
			if (itemsComboBox.SelectedIndex == -1)
			{
				return;
			}
			// Item nodes carry "i" plus the item's index.
			string nodetag = (string)tree.Nodes[tagsComboBox.SelectedIndex].Nodes[itemsComboBox.SelectedIndex].Tag;
			Beltero.Map map = parentForm.halo2map;
			Beltero.MapIndexItem item = map.Index.Item(uint.Parse(nodetag.Substring(1)));
			// As the main form shows them; the meta value byte-swapped, e.g. 0x80061000 as
			// 0x00100680.
			identTextBox.Text	= "0x" + item.Ident.ToString("X8") + " (Data)";
			offsetTextBox.Text	= "0x" + item.Offset.ToString("X8") + " (Offset)";
			valueTextBox.Text	= "0x" + MainForm.ReverseEndian(item.MetaOffset).ToString("X8") + " (Data)";
			// MetaOffset minus the map's SecondaryMagic is the stream position, the same
			// subtraction MatgmmLib makes before reading meta.
			metaTextBox.Text	= "0x" + (item.MetaOffset - map.SecondaryMagic).ToString("X8") + " (Offset)";
			// The ##.# pattern adds no padding, so for example 1024 shows as "1024 b".
			sizeTextBox.Text	= item.Size.ToString("##.#") + " b";
		}
	}
}
