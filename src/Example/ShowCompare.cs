/*
 * Lists items as checkable nodes under the first root node of CompareTreeView, with a context menu
 * that reorders them by name or by index. Each node's Tag must be a string: its first character is
 * tested, and the rest is read as a decimal index. The map given to the constructor is kept on the
 * form.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

namespace Example
{
	public class ShowCompare : System.Windows.Forms.Form
	{
		private System.Windows.Forms.GroupBox CompareGroup;
		private System.Windows.Forms.Label CompareLabel;
		private System.Windows.Forms.Button CompareButton;
		private System.Windows.Forms.GroupBox AvailableGroup;
		public System.Windows.Forms.TreeView CompareTreeView;
		private System.Windows.Forms.ContextMenu sortContextMenu;
		private System.Windows.Forms.MenuItem nameMenuItem;
		private System.Windows.Forms.MenuItem locationMenuItem;
		private Beltero.Map halo2map;

		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;

		public ShowCompare(Beltero.Map map)
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();

			this.halo2map = map;
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing)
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
			System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(ShowCompare));
			this.CompareGroup = new System.Windows.Forms.GroupBox();
			this.CompareButton = new System.Windows.Forms.Button();
			this.CompareLabel = new System.Windows.Forms.Label();
			this.AvailableGroup = new System.Windows.Forms.GroupBox();
			this.CompareTreeView = new System.Windows.Forms.TreeView();
			this.sortContextMenu = new System.Windows.Forms.ContextMenu();
			this.nameMenuItem = new System.Windows.Forms.MenuItem();
			this.locationMenuItem = new System.Windows.Forms.MenuItem();
			this.CompareGroup.SuspendLayout();
			this.AvailableGroup.SuspendLayout();
			this.SuspendLayout();
			// 
			// CompareGroup
			// 
			this.CompareGroup.Controls.Add(this.CompareButton);
			this.CompareGroup.Controls.Add(this.CompareLabel);
			this.CompareGroup.Dock = System.Windows.Forms.DockStyle.Top;
			this.CompareGroup.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.CompareGroup.Location = new System.Drawing.Point(0, 0);
			this.CompareGroup.Name = "CompareGroup";
			this.CompareGroup.Size = new System.Drawing.Size(360, 64);
			this.CompareGroup.TabIndex = 0;
			this.CompareGroup.TabStop = false;
			this.CompareGroup.Text = "Compare";
			// 
			// CompareButton
			// 
			this.CompareButton.Dock = System.Windows.Forms.DockStyle.Bottom;
			this.CompareButton.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.CompareButton.Location = new System.Drawing.Point(3, 37);
			this.CompareButton.Name = "CompareButton";
			this.CompareButton.Size = new System.Drawing.Size(354, 24);
			this.CompareButton.TabIndex = 3;
			this.CompareButton.Text = "Compare";
			this.CompareButton.Click += new System.EventHandler(this.CompareButton_Click);
			// 
			// CompareLabel
			// 
			this.CompareLabel.Dock = System.Windows.Forms.DockStyle.Top;
			this.CompareLabel.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.CompareLabel.Location = new System.Drawing.Point(3, 16);
			this.CompareLabel.Name = "CompareLabel";
			this.CompareLabel.Size = new System.Drawing.Size(354, 16);
			this.CompareLabel.TabIndex = 2;
			this.CompareLabel.Text = "Select the items you want to compare then click the compare button";
			this.CompareLabel.TextAlign = System.Drawing.ContentAlignment.TopCenter;
			// 
			// AvailableGroup
			// 
			this.AvailableGroup.Controls.Add(this.CompareTreeView);
			this.AvailableGroup.Dock = System.Windows.Forms.DockStyle.Fill;
			this.AvailableGroup.Location = new System.Drawing.Point(0, 64);
			this.AvailableGroup.Name = "AvailableGroup";
			this.AvailableGroup.Size = new System.Drawing.Size(360, 310);
			this.AvailableGroup.TabIndex = 1;
			this.AvailableGroup.TabStop = false;
			this.AvailableGroup.Text = "Available Items";
			// 
			// CompareTreeView
			// 
			this.CompareTreeView.CheckBoxes = true;
			this.CompareTreeView.ContextMenu = this.sortContextMenu;
			this.CompareTreeView.Dock = System.Windows.Forms.DockStyle.Fill;
			this.CompareTreeView.ImageIndex = -1;
			this.CompareTreeView.Location = new System.Drawing.Point(3, 16);
			this.CompareTreeView.Name = "CompareTreeView";
			this.CompareTreeView.SelectedImageIndex = -1;
			this.CompareTreeView.Size = new System.Drawing.Size(354, 291);
			this.CompareTreeView.TabIndex = 0;
			this.CompareTreeView.AfterCheck += new System.Windows.Forms.TreeViewEventHandler(this.CompareTreeView_Checked);
			// 
			// sortContextMenu
			// 
			this.sortContextMenu.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
																							this.nameMenuItem,
																							this.locationMenuItem});
			// 
			// nameMenuItem
			// 
			this.nameMenuItem.Checked = true;
			this.nameMenuItem.Index = 0;
			this.nameMenuItem.Text = "Sort by Name";
			this.nameMenuItem.Click += new System.EventHandler(this.nameMenuItem_Click);
			// 
			// locationMenuItem
			// 
			this.locationMenuItem.Index = 1;
			this.locationMenuItem.Text = "Sort by Index";
			this.locationMenuItem.Click += new System.EventHandler(this.locationMenuItem_Click);
			// 
			// ShowCompare
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.ClientSize = new System.Drawing.Size(360, 374);
			this.Controls.Add(this.AvailableGroup);
			this.Controls.Add(this.CompareGroup);
			this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
			this.Name = "ShowCompare";
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "Compare";
			this.CompareGroup.ResumeLayout(false);
			this.AvailableGroup.ResumeLayout(false);
			this.ResumeLayout(false);

		}
		#endregion

		private void CompareButton_Click(object sender, System.EventArgs e)
		{

		}

		private void CompareTreeView_Checked(object sender, System.Windows.Forms.TreeViewEventArgs e)
		{
			TreeNode node = e.Node;
			// Checking a node whose Tag starts with "t" copies its checked state to every child of
			// the first root. A Tag that is not a string throws here.
			if(((string)node.Tag).StartsWith("t"))
			{
				foreach(TreeNode child in this.CompareTreeView.Nodes[0].Nodes)
				{
					child.Checked = node.Checked;
				}
			}
		}

		private void nameMenuItem_Click(object sender, System.EventArgs e)
		{
			// The two sort items are kept mutually exclusive, with exactly one of them checked.
			this.nameMenuItem.Checked		= true;
			this.locationMenuItem.Checked	= !this.nameMenuItem.Checked;
			this.sortTree(this.CompareTreeView, true);
		}

		private void sortTree(TreeView target, bool byName)
		{
			// Requires a first root node. With no children, count is 0 and the tree is re-added
			// unchanged.
			int count = target.Nodes[0].Nodes.Count;
			TreeNode[] nodes = new TreeNode[count];

			if(byName)
			{
				for (int loop = 0; loop < count; loop++)
				{
					nodes[loop] = target.Nodes[0].Nodes[loop];
				}
				// The children are removed and re-added so that, with Sorted set, they come back
				// in alphabetical order of their text.
				target.Nodes[0].Nodes.Clear();
				target.Sorted = true;
				target.Nodes[0].Nodes.AddRange(nodes);
			}
			else
			{
				target.Sorted = false;
				int[] numbers = new int[count];
				for (int loop = 0; loop < count; loop++)
				{
					// Drops the Tag's first character and parses the rest, e.g. "t12" gives 12. A
					// Tag without digits throws.
					numbers[loop] = Convert.ToInt32(((string)target.Nodes[0].Nodes[loop].Tag).Substring(1),10);
					nodes[loop] = target.Nodes[0].Nodes[loop];
				}

				// Sorts the index keys and reorders the nodes alongside them, so the nodes come
				// back in ascending index order.
				Array.Sort(numbers, nodes);
				target.Nodes[0].Nodes.Clear();
				target.Nodes[0].Nodes.AddRange((TreeNode[])nodes.Clone());

			}
		}

		private void locationMenuItem_Click(object sender, System.EventArgs e)
		{
			this.nameMenuItem.Checked		= false;
			this.locationMenuItem.Checked	= !this.nameMenuItem.Checked;
			this.sortTree(this.CompareTreeView, false);
		}
	}
}
