using System;
using System.Drawing;
using System.Collections;
using System.ComponentModel;
using System.Windows.Forms;

namespace Example
{
	/// <summary>
	/// Extracts an item's meta and that of every item it references, and of theirs, to a folder.
	/// </summary>
	public class RecursiveForm : System.Windows.Forms.Form
	{
		private System.Windows.Forms.TextBox itemTextBox;
		private System.Windows.Forms.Button extractButton;
		private System.Windows.Forms.ListBox filesListBox;
		private System.Windows.Forms.FolderBrowserDialog folderBrowserDialog;
		MainForm parentForm;
		Beltero.MapIndexItem item;
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;

		public RecursiveForm(MainForm parent)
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
			this.itemTextBox = new System.Windows.Forms.TextBox();
			this.extractButton = new System.Windows.Forms.Button();
			this.filesListBox = new System.Windows.Forms.ListBox();
			this.folderBrowserDialog = new System.Windows.Forms.FolderBrowserDialog();
			this.SuspendLayout();
			// 
			// itemTextBox
			// 
			this.itemTextBox.Location = new System.Drawing.Point(8, 8);
			this.itemTextBox.Name = "itemTextBox";
			this.itemTextBox.ReadOnly = true;
			this.itemTextBox.Size = new System.Drawing.Size(224, 20);
			this.itemTextBox.TabIndex = 0;
			this.itemTextBox.Text = "";
			// 
			// extractButton
			// 
			this.extractButton.Enabled = false;
			this.extractButton.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.extractButton.Location = new System.Drawing.Point(240, 6);
			this.extractButton.Name = "extractButton";
			this.extractButton.Size = new System.Drawing.Size(56, 24);
			this.extractButton.TabIndex = 1;
			this.extractButton.Text = "&Extract";
			this.extractButton.Click += new System.EventHandler(this.extractButton_Click);
			// 
			// filesListBox
			// 
			this.filesListBox.Location = new System.Drawing.Point(8, 40);
			this.filesListBox.Name = "filesListBox";
			this.filesListBox.Size = new System.Drawing.Size(288, 160);
			this.filesListBox.TabIndex = 2;
			// 
			// folderBrowserDialog
			// 
			this.folderBrowserDialog.Description = "Folder for the meta files";
			// 
			// RecursiveForm
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.ClientSize = new System.Drawing.Size(304, 208);
			this.Controls.Add(this.filesListBox);
			this.Controls.Add(this.extractButton);
			this.Controls.Add(this.itemTextBox);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedToolWindow;
			this.Name = "RecursiveForm";
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
			this.Text = "Recursive Extraction";
			this.ResumeLayout(false);
		}
		#endregion

		/// <summary>
		/// Shows the item to extract; without one, Extract stays disabled.
		/// </summary>
		public void Item(Beltero.MapIndexItem item, uint itemindex)
		{
			this.item = item;
			itemTextBox.Text = "[" + MainForm.Reverse(item.Tag) + "] " + item.Filename;
			extractButton.Enabled = true;
		}

		private void extractButton_Click(object sender, System.EventArgs e)
		{
			if (folderBrowserDialog.ShowDialog() == DialogResult.OK)
			{
				filesListBox.Items.Clear();
				Extract(item, new Hashtable());
			}
		}

		/// <summary>
		/// Saves the item's meta under its full name's folders inside the chosen folder, so that
		/// items of the same last name segment and class stay apart, then extracts each item its
		/// meta references whose ident is not in done.
		/// </summary>
		private void Extract(Beltero.MapIndexItem current, Hashtable done)
		{
			Beltero.Map map = parentForm.halo2map;
			done.Add(current.Ident, null);
			string file = current.Filename + "." + MainForm.Reverse(current.Tag) + ".meta";
			string path = System.IO.Path.Combine(folderBrowserDialog.SelectedPath, file.Replace('\\', System.IO.Path.DirectorySeparatorChar));
			System.IO.Directory.CreateDirectory(System.IO.Path.GetDirectoryName(path));
			if (current.SaveMeta(map.stream, path, map.SecondaryMagic, map.Index.Item(0).MetaOffset))
			{
				filesListBox.Items.Add(file);
			}
			else
			{
				filesListBox.Items.Add("Failed saving " + file);
			}

			// The references are found as ScanDependencies finds them: a word that reads as a tag
			// class, or the second of two such words, followed by the ident.
			System.IO.BinaryReader br = new System.IO.BinaryReader(new System.IO.MemoryStream(current.GetMeta(map.stream, map.SecondaryMagic)));
			ArrayList idents = new ArrayList();
			while (br.BaseStream.Position < br.BaseStream.Length)
			{
				try
				{
					if (Beltero.Map.IsTag(MainForm.Reverse(Beltero.MapIndexTag.ReadTag(ref br))))
					{
						if (!Beltero.Map.IsTag(MainForm.Reverse(Beltero.MapIndexTag.ReadTag(ref br))))
						{
							br.BaseStream.Position -= 4;
						}
						idents.Add(br.ReadUInt32());
					}
				}
				catch
				{
				}
			}
			foreach (uint ident in idents)
			{
				// Nulled (FFFFFFFF) and unknown idents are not in the index.
				if (map.Index.IdentExists(ident) && !done.Contains(ident))
				{
					Extract(map.Index.ItemByIdent(ident), done);
				}
			}
		}
	}
}
