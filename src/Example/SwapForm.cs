/*
 * Lets the user pick the replacement item for a swap and hands that choice to the parent form. The
 * caller sets Type and itemindex, then calls LoadTags, which lists the tree's tag classes and
 * preselects the current tag. That selection refills the item list and preselects the current
 * filename. OK reads the picked item's index from its node Tag, or uses uint.MaxValue when
 * nulling. It then passes the index to MainForm.SwapItem with the four-letter tag and the exchange
 * flag, and closes the form.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

namespace Example
{
	public enum SwapType { Item, Reflexive }

	/// <summary>
	/// Chooses the item that an item (Item) or a dependency (Reflexive) is changed to.
	/// </summary>
	public class SwapForm : System.Windows.Forms.Form
	{
		private System.Windows.Forms.Label tagLabel;
		private System.Windows.Forms.ComboBox tagsComboBox;
		private System.Windows.Forms.Label itemLabel;
		private System.Windows.Forms.ComboBox itemsComboBox;
		private System.Windows.Forms.CheckBox exchangeCheckBox;
		private System.Windows.Forms.CheckBox nullCheckBox;
		private System.Windows.Forms.Button okButton;
		MainForm parentForm;
		TreeView tree;
		string tag;
		string filename;
		/// <summary>
		/// Both check boxes sit at the same spot, and LoadTags shows exactly one of them, chosen by
		/// this value.
		/// </summary>
		public SwapType Type;
		/// <summary>
		/// Index of the item being changed; it is passed unchanged to SwapItem.
		/// </summary>
		public uint itemindex;
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;

		public SwapForm(MainForm parent)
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
			this.tagLabel = new System.Windows.Forms.Label();
			this.tagsComboBox = new System.Windows.Forms.ComboBox();
			this.itemLabel = new System.Windows.Forms.Label();
			this.itemsComboBox = new System.Windows.Forms.ComboBox();
			this.exchangeCheckBox = new System.Windows.Forms.CheckBox();
			this.nullCheckBox = new System.Windows.Forms.CheckBox();
			this.okButton = new System.Windows.Forms.Button();
			this.SuspendLayout();
			// 
			// tagLabel
			// 
			this.tagLabel.AutoSize = true;
			this.tagLabel.Location = new System.Drawing.Point(8, 11);
			this.tagLabel.Name = "tagLabel";
			this.tagLabel.Size = new System.Drawing.Size(26, 16);
			this.tagLabel.TabIndex = 0;
			this.tagLabel.Text = "Tag:";
			// 
			// tagsComboBox
			// 
			this.tagsComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.tagsComboBox.Location = new System.Drawing.Point(48, 8);
			this.tagsComboBox.Name = "tagsComboBox";
			this.tagsComboBox.Size = new System.Drawing.Size(248, 21);
			this.tagsComboBox.TabIndex = 1;
			this.tagsComboBox.SelectedIndexChanged += new System.EventHandler(this.tagsComboBox_SelectedIndexChanged);
			// 
			// itemLabel
			// 
			this.itemLabel.AutoSize = true;
			this.itemLabel.Location = new System.Drawing.Point(8, 39);
			this.itemLabel.Name = "itemLabel";
			this.itemLabel.Size = new System.Drawing.Size(29, 16);
			this.itemLabel.TabIndex = 2;
			this.itemLabel.Text = "Item:";
			// 
			// itemsComboBox
			// 
			this.itemsComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.itemsComboBox.Location = new System.Drawing.Point(48, 36);
			this.itemsComboBox.Name = "itemsComboBox";
			this.itemsComboBox.Size = new System.Drawing.Size(248, 21);
			this.itemsComboBox.TabIndex = 3;
			// 
			// exchangeCheckBox
			// 
			this.exchangeCheckBox.Location = new System.Drawing.Point(48, 64);
			this.exchangeCheckBox.Name = "exchangeCheckBox";
			this.exchangeCheckBox.Size = new System.Drawing.Size(176, 24);
			this.exchangeCheckBox.TabIndex = 4;
			this.exchangeCheckBox.Text = "Exchange the two items";
			// 
			// nullCheckBox
			// 
			this.nullCheckBox.Location = new System.Drawing.Point(48, 64);
			this.nullCheckBox.Name = "nullCheckBox";
			this.nullCheckBox.Size = new System.Drawing.Size(176, 24);
			this.nullCheckBox.TabIndex = 5;
			this.nullCheckBox.Text = "Null the reference";
			// 
			// okButton
			// 
			this.okButton.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.okButton.Location = new System.Drawing.Point(232, 64);
			this.okButton.Name = "okButton";
			this.okButton.Size = new System.Drawing.Size(64, 24);
			this.okButton.TabIndex = 6;
			this.okButton.Text = "OK";
			this.okButton.Click += new System.EventHandler(this.okButton_Click);
			// 
			// SwapForm
			// 
			this.AcceptButton = this.okButton;
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.ClientSize = new System.Drawing.Size(304, 96);
			this.Controls.Add(this.okButton);
			this.Controls.Add(this.nullCheckBox);
			this.Controls.Add(this.exchangeCheckBox);
			this.Controls.Add(this.itemsComboBox);
			this.Controls.Add(this.itemLabel);
			this.Controls.Add(this.tagsComboBox);
			this.Controls.Add(this.tagLabel);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedToolWindow;
			this.Name = "SwapForm";
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
			this.Text = "Swap";
			this.ResumeLayout(false);
		}
		#endregion

		/// <summary>
		/// Lists the tree's tag classes and chooses the given tag (reading order) and item. Type
		/// must be set first: it decides which check box shows.
		/// </summary>
		public void LoadTags(ref TreeView tree, string tag, string filename)
		{
			this.tree = tree;
			this.tag = tag;
			this.filename = filename;
			exchangeCheckBox.Visible = (Type == SwapType.Item);
			nullCheckBox.Visible = (Type == SwapType.Reflexive);
			for (int i = 0; i < tree.Nodes.Count; i++)
			{
				tagsComboBox.Items.Add(tree.Nodes[i].Text);
				// Tag nodes read "[bitm] Bitmap".
				if (tree.Nodes[i].Text.StartsWith("[" + tag + "]"))
				{
					tagsComboBox.SelectedIndex = i;
				}
			}
		}

		private void tagsComboBox_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			TreeNode tagnode = tree.Nodes[tagsComboBox.SelectedIndex];
			// Characters 1 to 4 of "[bitm] Bitmap" give "bitm", so tag follows whichever class the
			// user picks.
			tag = tagnode.Text.Substring(1, 4);
			itemsComboBox.Items.Clear();
			foreach (TreeNode node in tagnode.Nodes)
			{
				itemsComboBox.Items.Add(node.Text);
			}
			// If the chosen class holds no item with the filename given to LoadTags, IndexOf
			// returns -1 and no item is selected.
			itemsComboBox.SelectedIndex = itemsComboBox.Items.IndexOf(filename);
		}

		private void okButton_Click(object sender, System.EventArgs e)
		{
			// uint.MaxValue nulls the reference.
			uint newindex = uint.MaxValue;
			if (!nullCheckBox.Checked)
			{
				// Item nodes carry "i" plus the item's index.
				string nodetag = (string)tree.Nodes[tagsComboBox.SelectedIndex].Nodes[itemsComboBox.SelectedIndex].Tag;
				newindex = uint.Parse(nodetag.Substring(1));
			}
			parentForm.SwapItem(itemindex, newindex, Type, tag, exchangeCheckBox.Checked);
			this.Close();
		}
	}
}
