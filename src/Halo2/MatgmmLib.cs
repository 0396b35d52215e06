/*
 * Shows and edits the entries of a map list stored in a loaded map, one entry at a time.
 * LoadPlugin records the map stream, tag offset, secondary magic and an action handler. ReadData
 * then reads the list's reflexive, reads every entry into items and the list box, and selects the
 * first. Selecting an entry fills the controls through ShowMap with userinput off; after that,
 * each control edit goes through SomethingChanged into that entry and raises an Edited action.
 * WriteData writes the entries back through the same stream. Context menus extract or inject the
 * preview bitmap as DDS, and save or load one entry's settings as XML.
 */
using System;
using System.IO;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using Beltero;

namespace Halo2 {
	/// <summary>
	/// Panel for the multiplayer map list. The items array and namesLB hold the same entries in the
	/// same order, and edits are looked up by list index.
	/// </summary>
	public class MatgmmLib : System.Windows.Forms.UserControl {
		/// <summary>
		/// Replaced on every ReadData; its length is the reflexive's count.
		/// </summary>
		private MatgmmItem[] items;

		/// <summary>
		/// ShowMap, SomethingChanged and loadMI_Click invoke it directly, so a handler from
		/// LoadPlugin must be attached before any of them runs.
		/// </summary>
		private event ActionEventHandler OnAction;
		private System.Windows.Forms.ListBox namesLB;
		private System.Windows.Forms.GroupBox detailsGB;
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.TextBox valueTB;
		private System.Windows.Forms.Label label2;
		private System.Windows.Forms.PictureBox preview;
		private System.Windows.Forms.TextBox name0TB;
		private System.Windows.Forms.TextBox name1TB;
		private System.Windows.Forms.TextBox name2TB;
		private System.Windows.Forms.TextBox name3TB;
		private System.Windows.Forms.TextBox name4TB;
		private System.Windows.Forms.TextBox name5TB;
		private System.Windows.Forms.TextBox name6TB;
		private System.Windows.Forms.TextBox name7TB;
		private System.Windows.Forms.TextBox name8TB;
		private System.Windows.Forms.ContextMenu bitmapCM;
		private System.Windows.Forms.SaveFileDialog bitmapSFD;
		private System.Windows.Forms.OpenFileDialog bitmapOFD;
		private System.Windows.Forms.MenuItem bitmapExtract;
		private System.Windows.Forms.MenuItem bitmapInject;
		private System.Windows.Forms.Label label3;
		private System.Windows.Forms.TextBox scenarioTB;
		private System.Windows.Forms.TextBox nextvalueTB;
		private System.Windows.Forms.Label label4;
		private System.Windows.Forms.TextBox desc8TB;
		private System.Windows.Forms.TextBox desc7TB;
		private System.Windows.Forms.TextBox desc6TB;
		private System.Windows.Forms.TextBox desc5TB;
		private System.Windows.Forms.TextBox desc4TB;
		private System.Windows.Forms.TextBox desc3TB;
		private System.Windows.Forms.TextBox desc2TB;
		private System.Windows.Forms.TextBox desc1TB;
		private System.Windows.Forms.TextBox desc0TB;
		private System.Windows.Forms.Label label5;
		private System.Windows.Forms.CheckBox lockedCB;
		private System.Windows.Forms.Label label6;
		private System.Windows.Forms.ComboBox teamOptionsCB;
		private System.Windows.Forms.Label label7;
		private System.Windows.Forms.ComboBox unknownCB;
		private System.Windows.Forms.ComboBox unknown2CB;
		private System.Windows.Forms.Label label8;
		private System.Windows.Forms.ContextMenu itemsCM;
		private System.Windows.Forms.MenuItem saveMI;
		private System.Windows.Forms.OpenFileDialog xmlOFD;
		private System.Windows.Forms.MenuItem loadMI;
		private System.Windows.Forms.SaveFileDialog xmlSFD;

		/// <summary>
		/// The map's stream, shared by reading, writing and bitmap previews; this control never
		/// closes it.
		/// </summary>
		FileStream stream=null;
		/// <summary>
		/// Position of this tag in the stream; the map list reflexive is found relative to it.
		/// </summary>
		long offset=0;

		/// <summary>
		/// Subtracted from stored offsets to turn them into stream positions.
		/// </summary>
		uint secmagic=0;
		int size=0;
		string tag="";
		public Map map=null;

		/// <summary>
		/// After ReadData, holds the entry count and the stored start offset of the list.
		/// </summary>
		Reflexive maps = new Reflexive();
		/// <summary>
		/// A single bitmap object reused for every shown entry, so extract and inject act on
		/// whichever preview was read last.
		/// </summary>
		BitmControl.H2Bitmap bitm=new BitmControl.H2Bitmap();

		/// <summary>
		/// Starts false, so nothing is written back before the first ShowMap finishes.
		/// </summary>
		bool userinput=false;

		private System.ComponentModel.Container components = null;

		public MatgmmLib() {
			InitializeComponent();
			this.Dock=DockStyle.Fill;
			// Fills the three drop-downs once; SetComboBox may later append extra items to them.
			BuildComboBoxes();
		}

		protected override void Dispose( bool disposing ) {
			if( disposing && components != null ) {
				components.Dispose();
			}
			base.Dispose( disposing );
		}

		#region Component Designer generated code
		private void InitializeComponent() {
			this.namesLB = new System.Windows.Forms.ListBox();
			this.detailsGB = new System.Windows.Forms.GroupBox();
			this.lockedCB = new System.Windows.Forms.CheckBox();
			this.desc8TB = new System.Windows.Forms.TextBox();
			this.desc7TB = new System.Windows.Forms.TextBox();
			this.desc6TB = new System.Windows.Forms.TextBox();
			this.desc5TB = new System.Windows.Forms.TextBox();
			this.desc4TB = new System.Windows.Forms.TextBox();
			this.desc3TB = new System.Windows.Forms.TextBox();
			this.desc2TB = new System.Windows.Forms.TextBox();
			this.desc1TB = new System.Windows.Forms.TextBox();
			this.desc0TB = new System.Windows.Forms.TextBox();
			this.label5 = new System.Windows.Forms.Label();
			this.nextvalueTB = new System.Windows.Forms.TextBox();
			this.label4 = new System.Windows.Forms.Label();
			this.scenarioTB = new System.Windows.Forms.TextBox();
			this.label3 = new System.Windows.Forms.Label();
			this.name8TB = new System.Windows.Forms.TextBox();
			this.name7TB = new System.Windows.Forms.TextBox();
			this.name6TB = new System.Windows.Forms.TextBox();
			this.name5TB = new System.Windows.Forms.TextBox();
			this.name4TB = new System.Windows.Forms.TextBox();
			this.name3TB = new System.Windows.Forms.TextBox();
			this.name2TB = new System.Windows.Forms.TextBox();
			this.name1TB = new System.Windows.Forms.TextBox();
			this.name0TB = new System.Windows.Forms.TextBox();
			this.label2 = new System.Windows.Forms.Label();
			this.preview = new System.Windows.Forms.PictureBox();
			this.valueTB = new System.Windows.Forms.TextBox();
			this.label1 = new System.Windows.Forms.Label();
			this.bitmapCM = new System.Windows.Forms.ContextMenu();
			this.bitmapExtract = new System.Windows.Forms.MenuItem();
			this.bitmapInject = new System.Windows.Forms.MenuItem();
			this.bitmapSFD = new System.Windows.Forms.SaveFileDialog();
			this.bitmapOFD = new System.Windows.Forms.OpenFileDialog();
			this.label6 = new System.Windows.Forms.Label();
			this.teamOptionsCB = new System.Windows.Forms.ComboBox();
			this.label7 = new System.Windows.Forms.Label();
			this.unknownCB = new System.Windows.Forms.ComboBox();
			this.unknown2CB = new System.Windows.Forms.ComboBox();
			this.label8 = new System.Windows.Forms.Label();
			this.itemsCM = new System.Windows.Forms.ContextMenu();
			this.saveMI = new System.Windows.Forms.MenuItem();
			this.loadMI = new System.Windows.Forms.MenuItem();
			this.xmlOFD = new System.Windows.Forms.OpenFileDialog();
			this.xmlSFD = new System.Windows.Forms.SaveFileDialog();
			this.detailsGB.SuspendLayout();
			this.SuspendLayout();
			// 
			// namesLB
			// 
			this.namesLB.ContextMenu = this.itemsCM;
			this.namesLB.Dock = System.Windows.Forms.DockStyle.Left;
			this.namesLB.Font = new System.Drawing.Font("Arial Unicode MS", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.namesLB.ItemHeight = 15;
			this.namesLB.Location = new System.Drawing.Point(0, 0);
			this.namesLB.Name = "namesLB";
			this.namesLB.Size = new System.Drawing.Size(160, 319);
			this.namesLB.TabIndex = 0;
			this.namesLB.SelectedIndexChanged += new System.EventHandler(this.namesLB_SelectedIndexChanged);
			// 
			// detailsGB
			// 
			this.detailsGB.Controls.Add(this.unknown2CB);
			this.detailsGB.Controls.Add(this.label8);
			this.detailsGB.Controls.Add(this.unknownCB);
			this.detailsGB.Controls.Add(this.label7);
			this.detailsGB.Controls.Add(this.teamOptionsCB);
			this.detailsGB.Controls.Add(this.label6);
			this.detailsGB.Controls.Add(this.lockedCB);
			this.detailsGB.Controls.Add(this.desc8TB);
			this.detailsGB.Controls.Add(this.desc7TB);
			this.detailsGB.Controls.Add(this.desc6TB);
			this.detailsGB.Controls.Add(this.desc5TB);
			this.detailsGB.Controls.Add(this.desc4TB);
			this.detailsGB.Controls.Add(this.desc3TB);
			this.detailsGB.Controls.Add(this.desc2TB);
			this.detailsGB.Controls.Add(this.desc1TB);
			this.detailsGB.Controls.Add(this.desc0TB);
			this.detailsGB.Controls.Add(this.label5);
			this.detailsGB.Controls.Add(this.nextvalueTB);
			this.detailsGB.Controls.Add(this.label4);
			this.detailsGB.Controls.Add(this.scenarioTB);
			this.detailsGB.Controls.Add(this.label3);
			this.detailsGB.Controls.Add(this.name8TB);
			this.detailsGB.Controls.Add(this.name7TB);
			this.detailsGB.Controls.Add(this.name6TB);
			this.detailsGB.Controls.Add(this.name5TB);
			this.detailsGB.Controls.Add(this.name4TB);
			this.detailsGB.Controls.Add(this.name3TB);
			this.detailsGB.Controls.Add(this.name2TB);
			this.detailsGB.Controls.Add(this.name1TB);
			this.detailsGB.Controls.Add(this.name0TB);
			this.detailsGB.Controls.Add(this.label2);
			this.detailsGB.Controls.Add(this.preview);
			this.detailsGB.Controls.Add(this.valueTB);
			this.detailsGB.Controls.Add(this.label1);
			this.detailsGB.Dock = System.Windows.Forms.DockStyle.Fill;
			this.detailsGB.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.detailsGB.Location = new System.Drawing.Point(160, 0);
			this.detailsGB.Name = "detailsGB";
			this.detailsGB.Size = new System.Drawing.Size(536, 320);
			this.detailsGB.TabIndex = 1;
			this.detailsGB.TabStop = false;
			this.detailsGB.Text = "Details";
			// 
			// lockedCB
			// 
			this.lockedCB.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.lockedCB.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.lockedCB.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.lockedCB.Location = new System.Drawing.Point(304, 260);
			this.lockedCB.Name = "lockedCB";
			this.lockedCB.Size = new System.Drawing.Size(80, 16);
			this.lockedCB.TabIndex = 27;
			this.lockedCB.Text = "Locked";
			this.lockedCB.CheckedChanged += new System.EventHandler(this.SomethingChanged);
			// 
			// desc8TB
			// 
			this.desc8TB.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right)));
			this.desc8TB.Font = new System.Drawing.Font("Arial Unicode MS", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.desc8TB.Location = new System.Drawing.Point(152, 224);
			this.desc8TB.MaxLength = 32;
			this.desc8TB.Name = "desc8TB";
			this.desc8TB.Size = new System.Drawing.Size(232, 22);
			this.desc8TB.TabIndex = 26;
			this.desc8TB.Text = "";
			this.desc8TB.TextChanged += new System.EventHandler(this.SomethingChanged);
			// 
			// desc7TB
			// 
			this.desc7TB.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right)));
			this.desc7TB.Font = new System.Drawing.Font("Arial Unicode MS", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.desc7TB.Location = new System.Drawing.Point(152, 200);
			this.desc7TB.MaxLength = 32;
			this.desc7TB.Name = "desc7TB";
			this.desc7TB.Size = new System.Drawing.Size(232, 22);
			this.desc7TB.TabIndex = 25;
			this.desc7TB.Text = "";
			this.desc7TB.TextChanged += new System.EventHandler(this.SomethingChanged);
			// 
			// desc6TB
			// 
			this.desc6TB.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right)));
			this.desc6TB.Font = new System.Drawing.Font("Arial Unicode MS", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.desc6TB.Location = new System.Drawing.Point(152, 176);
			this.desc6TB.MaxLength = 32;
			this.desc6TB.Name = "desc6TB";
			this.desc6TB.Size = new System.Drawing.Size(232, 22);
			this.desc6TB.TabIndex = 24;
			this.desc6TB.Text = "";
			this.desc6TB.TextChanged += new System.EventHandler(this.SomethingChanged);
			// 
			// desc5TB
			// 
			this.desc5TB.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right)));
			this.desc5TB.Font = new System.Drawing.Font("Arial Unicode MS", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.desc5TB.Location = new System.Drawing.Point(152, 152);
			this.desc5TB.MaxLength = 32;
			this.desc5TB.Name = "desc5TB";
			this.desc5TB.Size = new System.Drawing.Size(232, 22);
			this.desc5TB.TabIndex = 23;
			this.desc5TB.Text = "";
			this.desc5TB.TextChanged += new System.EventHandler(this.SomethingChanged);
			// 
			// desc4TB
			// 
			this.desc4TB.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right)));
			this.desc4TB.Font = new System.Drawing.Font("Arial Unicode MS", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.desc4TB.Location = new System.Drawing.Point(152, 128);
			this.desc4TB.MaxLength = 32;
			this.desc4TB.Name = "desc4TB";
			this.desc4TB.Size = new System.Drawing.Size(232, 22);
			this.desc4TB.TabIndex = 22;
			this.desc4TB.Text = "";
			this.desc4TB.TextChanged += new System.EventHandler(this.SomethingChanged);
			// 
			// desc3TB
			// 
			this.desc3TB.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right)));
			this.desc3TB.Font = new System.Drawing.Font("Arial Unicode MS", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.desc3TB.Location = new System.Drawing.Point(152, 104);
			this.desc3TB.MaxLength = 32;
			this.desc3TB.Name = "desc3TB";
			this.desc3TB.Size = new System.Drawing.Size(232, 22);
			this.desc3TB.TabIndex = 21;
			this.desc3TB.Text = "";
			this.desc3TB.TextChanged += new System.EventHandler(this.SomethingChanged);
			// 
			// desc2TB
			// 
			this.desc2TB.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right)));
			this.desc2TB.Font = new System.Drawing.Font("Arial Unicode MS", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.desc2TB.Location = new System.Drawing.Point(152, 80);
			this.desc2TB.MaxLength = 32;
			this.desc2TB.Name = "desc2TB";
			this.desc2TB.Size = new System.Drawing.Size(232, 22);
			this.desc2TB.TabIndex = 20;
			this.desc2TB.Text = "";
			this.desc2TB.TextChanged += new System.EventHandler(this.SomethingChanged);
			// 
			// desc1TB
			// 
			this.desc1TB.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right)));
			this.desc1TB.Font = new System.Drawing.Font("Arial Unicode MS", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.desc1TB.Location = new System.Drawing.Point(152, 56);
			this.desc1TB.MaxLength = 32;
			this.desc1TB.Name = "desc1TB";
			this.desc1TB.Size = new System.Drawing.Size(232, 22);
			this.desc1TB.TabIndex = 19;
			this.desc1TB.Text = "";
			this.desc1TB.TextChanged += new System.EventHandler(this.SomethingChanged);
			// 
			// desc0TB
			// 
			this.desc0TB.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right)));
			this.desc0TB.Font = new System.Drawing.Font("Arial Unicode MS", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.desc0TB.Location = new System.Drawing.Point(152, 32);
			this.desc0TB.MaxLength = 32;
			this.desc0TB.Name = "desc0TB";
			this.desc0TB.Size = new System.Drawing.Size(232, 22);
			this.desc0TB.TabIndex = 18;
			this.desc0TB.Text = "";
			this.desc0TB.TextChanged += new System.EventHandler(this.SomethingChanged);
			// 
			// label5
			// 
			this.label5.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.label5.Location = new System.Drawing.Point(152, 16);
			this.label5.Name = "label5";
			this.label5.Size = new System.Drawing.Size(96, 16);
			this.label5.TabIndex = 17;
			this.label5.Text = "Descriptions:";
			// 
			// nextvalueTB
			// 
			this.nextvalueTB.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.nextvalueTB.Location = new System.Drawing.Point(464, 56);
			this.nextvalueTB.Name = "nextvalueTB";
			this.nextvalueTB.Size = new System.Drawing.Size(56, 20);
			this.nextvalueTB.TabIndex = 16;
			this.nextvalueTB.Text = "";
			this.nextvalueTB.TextChanged += new System.EventHandler(this.SomethingChanged);
			// 
			// label4
			// 
			this.label4.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.label4.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.label4.Location = new System.Drawing.Point(392, 60);
			this.label4.Name = "label4";
			this.label4.Size = new System.Drawing.Size(72, 16);
			this.label4.TabIndex = 15;
			this.label4.Text = "Next Value:";
			this.label4.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// scenarioTB
			// 
			this.scenarioTB.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right)));
			this.scenarioTB.Font = new System.Drawing.Font("Arial Unicode MS", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.scenarioTB.Location = new System.Drawing.Point(72, 256);
			this.scenarioTB.MaxLength = 256;
			this.scenarioTB.Name = "scenarioTB";
			this.scenarioTB.Size = new System.Drawing.Size(224, 22);
			this.scenarioTB.TabIndex = 14;
			this.scenarioTB.Text = "";
			this.scenarioTB.TextChanged += new System.EventHandler(this.SomethingChanged);
			// 
			// label3
			// 
			this.label3.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.label3.Location = new System.Drawing.Point(8, 260);
			this.label3.Name = "label3";
			this.label3.Size = new System.Drawing.Size(64, 16);
			this.label3.TabIndex = 13;
			this.label3.Text = "Scenario:";
			// 
			// name8TB
			// 
			this.name8TB.Font = new System.Drawing.Font("Arial Unicode MS", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.name8TB.Location = new System.Drawing.Point(8, 224);
			this.name8TB.MaxLength = 32;
			this.name8TB.Name = "name8TB";
			this.name8TB.Size = new System.Drawing.Size(136, 22);
			this.name8TB.TabIndex = 12;
			this.name8TB.Text = "";
			this.name8TB.TextChanged += new System.EventHandler(this.SomethingChanged);
			// 
			// name7TB
			// 
			this.name7TB.Font = new System.Drawing.Font("Arial Unicode MS", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.name7TB.Location = new System.Drawing.Point(8, 200);
			this.name7TB.MaxLength = 32;
			this.name7TB.Name = "name7TB";
			this.name7TB.Size = new System.Drawing.Size(136, 22);
			this.name7TB.TabIndex = 11;
			this.name7TB.Text = "";
			this.name7TB.TextChanged += new System.EventHandler(this.SomethingChanged);
			// 
			// name6TB
			// 
			this.name6TB.Font = new System.Drawing.Font("Arial Unicode MS", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.name6TB.Location = new System.Drawing.Point(8, 176);
			this.name6TB.MaxLength = 32;
			this.name6TB.Name = "name6TB";
			this.name6TB.Size = new System.Drawing.Size(136, 22);
			this.name6TB.TabIndex = 10;
			this.name6TB.Text = "";
			this.name6TB.TextChanged += new System.EventHandler(this.SomethingChanged);
			// 
			// name5TB
			// 
			this.name5TB.Font = new System.Drawing.Font("Arial Unicode MS", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.name5TB.Location = new System.Drawing.Point(8, 152);
			this.name5TB.MaxLength = 32;
			this.name5TB.Name = "name5TB";
			this.name5TB.Size = new System.Drawing.Size(136, 22);
			this.name5TB.TabIndex = 9;
			this.name5TB.Text = "";
			this.name5TB.TextChanged += new System.EventHandler(this.SomethingChanged);
			// 
			// name4TB
			// 
			this.name4TB.Font = new System.Drawing.Font("Arial Unicode MS", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.name4TB.Location = new System.Drawing.Point(8, 128);
			this.name4TB.MaxLength = 32;
			this.name4TB.Name = "name4TB";
			this.name4TB.Size = new System.Drawing.Size(136, 22);
			this.name4TB.TabIndex = 8;
			this.name4TB.Text = "";
			this.name4TB.TextChanged += new System.EventHandler(this.SomethingChanged);
			// 
			// name3TB
			// 
			this.name3TB.Font = new System.Drawing.Font("Arial Unicode MS", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.name3TB.Location = new System.Drawing.Point(8, 104);
			this.name3TB.MaxLength = 32;
			this.name3TB.Name = "name3TB";
			this.name3TB.Size = new System.Drawing.Size(136, 22);
			this.name3TB.TabIndex = 7;
			this.name3TB.Text = "";
			this.name3TB.TextChanged += new System.EventHandler(this.SomethingChanged);
			// 
			// name2TB
			// 
			this.name2TB.Font = new System.Drawing.Font("Arial Unicode MS", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.name2TB.Location = new System.Drawing.Point(8, 80);
			this.name2TB.MaxLength = 32;
			this.name2TB.Name = "name2TB";
			this.name2TB.Size = new System.Drawing.Size(136, 22);
			this.name2TB.TabIndex = 6;
			this.name2TB.Text = "";
			this.name2TB.TextChanged += new System.EventHandler(this.SomethingChanged);
			// 
			// name1TB
			// 
			this.name1TB.Font = new System.Drawing.Font("Arial Unicode MS", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.name1TB.Location = new System.Drawing.Point(8, 56);
			this.name1TB.MaxLength = 32;
			this.name1TB.Name = "name1TB";
			this.name1TB.Size = new System.Drawing.Size(136, 22);
			this.name1TB.TabIndex = 5;
			this.name1TB.Text = "";
			this.name1TB.TextChanged += new System.EventHandler(this.SomethingChanged);
			// 
			// name0TB
			// 
			this.name0TB.Font = new System.Drawing.Font("Arial Unicode MS", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.name0TB.Location = new System.Drawing.Point(8, 32);
			this.name0TB.MaxLength = 32;
			this.name0TB.Name = "name0TB";
			this.name0TB.Size = new System.Drawing.Size(136, 22);
			this.name0TB.TabIndex = 4;
			this.name0TB.Text = "";
			this.name0TB.TextChanged += new System.EventHandler(this.SomethingChanged);
			// 
			// label2
			// 
			this.label2.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.label2.Location = new System.Drawing.Point(8, 16);
			this.label2.Name = "label2";
			this.label2.Size = new System.Drawing.Size(96, 16);
			this.label2.TabIndex = 3;
			this.label2.Text = "Names:";
			// 
			// preview
			// 
			this.preview.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this.preview.Location = new System.Drawing.Point(392, 176);
			this.preview.Name = "preview";
			this.preview.Size = new System.Drawing.Size(136, 136);
			this.preview.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
			this.preview.TabIndex = 2;
			this.preview.TabStop = false;
			// 
			// valueTB
			// 
			this.valueTB.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.valueTB.Location = new System.Drawing.Point(464, 24);
			this.valueTB.Name = "valueTB";
			this.valueTB.Size = new System.Drawing.Size(56, 20);
			this.valueTB.TabIndex = 1;
			this.valueTB.Text = "";
			this.valueTB.TextChanged += new System.EventHandler(this.SomethingChanged);
			// 
			// label1
			// 
			this.label1.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.label1.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.label1.Location = new System.Drawing.Point(392, 28);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(48, 16);
			this.label1.TabIndex = 0;
			this.label1.Text = "Value:";
			this.label1.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// bitmapCM
			// 
			this.bitmapCM.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
																					 this.bitmapExtract,
																					 this.bitmapInject});
			// 
			// bitmapExtract
			// 
			this.bitmapExtract.Index = 0;
			this.bitmapExtract.Text = "&Extract";
			this.bitmapExtract.Click += new System.EventHandler(this.bitmapExtract_Click);
			// 
			// bitmapInject
			// 
			this.bitmapInject.Index = 1;
			this.bitmapInject.Text = "&Inject";
			this.bitmapInject.Click += new System.EventHandler(this.bitmapInject_Click);
			// 
			// bitmapSFD
			// 
			this.bitmapSFD.DefaultExt = "dds";
			this.bitmapSFD.Filter = "DDS Files (*.dds)|*.dds";
			this.bitmapSFD.Title = "Extract bitmap to...";
			// 
			// bitmapOFD
			// 
			this.bitmapOFD.DefaultExt = "dds";
			this.bitmapOFD.Filter = "DDS Files (*.dds)|*.dds";
			this.bitmapOFD.Title = "Inject bitmap from...";
			// 
			// label6
			// 
			this.label6.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.label6.Location = new System.Drawing.Point(8, 292);
			this.label6.Name = "label6";
			this.label6.Size = new System.Drawing.Size(88, 16);
			this.label6.TabIndex = 28;
			this.label6.Text = "Team Options:";
			// 
			// teamOptionsCB
			// 
			this.teamOptionsCB.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right)));
			this.teamOptionsCB.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.teamOptionsCB.Location = new System.Drawing.Point(96, 288);
			this.teamOptionsCB.Name = "teamOptionsCB";
			this.teamOptionsCB.Size = new System.Drawing.Size(288, 21);
			this.teamOptionsCB.TabIndex = 29;
			this.teamOptionsCB.SelectedIndexChanged += new System.EventHandler(this.SomethingChanged);
			// 
			// label7
			// 
			this.label7.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.label7.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.label7.Location = new System.Drawing.Point(392, 88);
			this.label7.Name = "label7";
			this.label7.Size = new System.Drawing.Size(88, 16);
			this.label7.TabIndex = 30;
			this.label7.Text = "Unknown:";
			// 
			// unknownCB
			// 
			this.unknownCB.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.unknownCB.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.unknownCB.Location = new System.Drawing.Point(392, 104);
			this.unknownCB.Name = "unknownCB";
			this.unknownCB.Size = new System.Drawing.Size(128, 21);
			this.unknownCB.TabIndex = 31;
			this.unknownCB.SelectedIndexChanged += new System.EventHandler(this.SomethingChanged);
			// 
			// unknown2CB
			// 
			this.unknown2CB.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.unknown2CB.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.unknown2CB.Location = new System.Drawing.Point(392, 144);
			this.unknown2CB.Name = "unknown2CB";
			this.unknown2CB.Size = new System.Drawing.Size(128, 21);
			this.unknown2CB.TabIndex = 33;
			this.unknown2CB.SelectedIndexChanged += new System.EventHandler(this.SomethingChanged);
			// 
			// label8
			// 
			this.label8.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.label8.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.label8.Location = new System.Drawing.Point(392, 128);
			this.label8.Name = "label8";
			this.label8.Size = new System.Drawing.Size(88, 16);
			this.label8.TabIndex = 32;
			this.label8.Text = "Unknown 2:";
			// 
			// itemsCM
			// 
			this.itemsCM.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
																					this.saveMI,
																					this.loadMI});
			// 
			// saveMI
			// 
			this.saveMI.Index = 0;
			this.saveMI.Text = "&Save";
			this.saveMI.Click += new System.EventHandler(this.saveMI_Click);
			// 
			// loadMI
			// 
			this.loadMI.Index = 1;
			this.loadMI.Text = "&Load";
			this.loadMI.Click += new System.EventHandler(this.loadMI_Click);
			// 
			// xmlOFD
			// 
			this.xmlOFD.DefaultExt = "xml";
			this.xmlOFD.Filter = "XML Files (*.xml)|*.xml";
			this.xmlOFD.Title = "Load map settings from...";
			// 
			// xmlSFD
			// 
			this.xmlSFD.DefaultExt = "xml";
			this.xmlSFD.Filter = "XML Files (*.xml)|*.xml";
			this.xmlSFD.Title = "Save map settings to...";
			// 
			// MatgmmLib
			// 
			this.Controls.Add(this.detailsGB);
			this.Controls.Add(this.namesLB);
			this.Name = "MatgmmLib";
			this.Size = new System.Drawing.Size(696, 320);
			this.detailsGB.ResumeLayout(false);
			this.ResumeLayout(false);

		}
		#endregion

		#region Read Write
		/// <summary>
		/// Each call adds the handler to OnAction again, so loading twice into the same panel
		/// raises events twice.
		/// </summary>
		public void LoadPlugin(Map map, long offset, uint secmagic, int size, string tag, ActionEventHandler handler) {
			this.map=map;
			this.stream=map.stream;
			this.offset=offset;
			this.secmagic=secmagic;
			this.tag=tag;
			this.size=size;
			this.OnAction+=handler;
			// The handler is attached before reading because showing the first entry may already
			// raise an Invalid action.
			ReadData();
		}
		public void ReadData() {
			// The reader wraps the shared map stream. Disposing it would also close that stream,
			// which WriteData and the bitmap reads still use.
			BinaryReader br=new BinaryReader(stream);
			// The map list's reflexive sits at 0x3DAC past this tag's offset and gives the entry
			// count and the start offset.
			maps.ReadReflexive(ref br,offset+0x3DAC,SeekOrigin.Begin);
			// The entries are read back to back from here, and each MatgmmItem constructor moves
			// the reader past its own entry.
			br.BaseStream.Position=maps.Offset-secmagic;
			namesLB.Items.Clear();
			ReadItems(ref br);
			// Selecting the first entry fires SelectedIndexChanged, which fills the details. This
			// assumes the list has at least one entry.
			namesLB.SelectedIndex=0;
		}
		private void ReadItems(ref BinaryReader br) {
			// Entries are read in stream order, so index i means the same entry in items, in
			// namesLB and in the stream.
			items=new MatgmmItem[maps.Count];
			for(int i=0;i<maps.Count;i++) {
				items[i]=new MatgmmItem(ref br);
				// The list box displays each entry by its ToString text.
				namesLB.Items.Add(items[i]);
			}
		}
		/// <summary>
		/// Writes every entry in list order. It relies on items and maps.Count from the last
		/// ReadData.
		/// </summary>
		public void WriteData() {
			// No stream position is set before the loop, so where each entry lands is decided
			// inside MatgmmItem.Write.
			BinaryWriter bw=new BinaryWriter(stream);
			for(int i=0;i<maps.Count;i++) {
				items[i].Write(ref bw);
			}
		}
		#endregion

		#region ShowItems
		private void namesLB_SelectedIndexChanged(object sender, System.EventArgs e) {
			// If the selection becomes empty, SelectedItem is null, and the first property read in
			// ShowMap throws inside its try, which reports an Invalid action.
			ShowMap((MatgmmItem)this.namesLB.SelectedItem);
		}
		public void ShowMap(MatgmmItem mapitem) {
			// While userinput is false, the TextChanged and SelectedIndexChanged events raised by
			// filling the controls are ignored. Without it, showing an entry would write it back
			// and report it as edited.
			userinput=false;
			try {
				valueTB.Text=mapitem.Value.ToString();
				nextvalueTB.Text=mapitem.NextValue.ToString();
				name0TB.Text=mapitem.Names[0];
				name1TB.Text=mapitem.Names[1];
				name2TB.Text=mapitem.Names[2];
				name3TB.Text=mapitem.Names[3];
				name4TB.Text=mapitem.Names[4];
				name5TB.Text=mapitem.Names[5];
				name6TB.Text=mapitem.Names[6];
				name7TB.Text=mapitem.Names[7];
				name8TB.Text=mapitem.Names[8];
				desc0TB.Text=mapitem.Descriptions[0];
				desc1TB.Text=mapitem.Descriptions[1];
				desc2TB.Text=mapitem.Descriptions[2];
				desc3TB.Text=mapitem.Descriptions[3];
				desc4TB.Text=mapitem.Descriptions[4];
				desc5TB.Text=mapitem.Descriptions[5];
				desc6TB.Text=mapitem.Descriptions[6];
				desc7TB.Text=mapitem.Descriptions[7];
				desc8TB.Text=mapitem.Descriptions[8];
				scenarioTB.Text=mapitem.Scenario;
				lockedCB.Checked=mapitem.Locked;
				SetComboBox(teamOptionsCB,mapitem.TeamOptions);
				SetComboBox(unknownCB,mapitem.Unknown);
				SetComboBox(unknown2CB,mapitem.Unknown2);
				// The bitmap comes last, so a failure there still leaves every text field filled.
				ShowBitmap(mapitem);
			} catch(Exception ex) {
				// The error goes to the handler, not to a message box. Controls filled before the
				// failure show the new entry, while the rest still show the previous one.
				OnAction(this,new ActionEventArgs(MetaAction.Invalid,ex.Message));
			}
			// This runs after the catch too, so a failed display still leaves editing enabled.
			userinput=true;
		}
		private void ShowBitmap(MatgmmItem mapitem) {
			// Entries without a valid bitmap get no preview and no context menu, so extract and
			// inject cannot be reached for them.
			if(mapitem.Bitmap.Valid) {
				MapIndexItem bitmapItem=mapitem.Bitmap.GetItem(map);
				// The preview is read from the map's own stream at the index item's real offset.
				bitm.Read(map.stream,(int)(bitmapItem.MetaOffset-map.SecondaryMagic),map.SecondaryMagic,bitmapItem.Filename,null,null,null);
				// Image 0 is rendered into bitm.image, which the picture box shows stretched to
				// 136 by 136.
				bitm.ShowPreview(0);
				preview.Image=bitm.image;
				preview.ContextMenu=bitmapCM;
			} else {
				preview.Image=null;
				preview.ContextMenu=null;
			}
		}

		#endregion

		#region Edit
		private void bitmapExtract_Click(object sender, System.EventArgs e) {
			// The suggested name comes from the first name box; for example, Arena gives
			// Arena.dds.
			bitmapSFD.FileName=name0TB.Text+".dds";
			if(bitmapSFD.ShowDialog()==DialogResult.OK) {
				FileStream fs=new FileStream(bitmapSFD.FileName,FileMode.Create);
				BinaryWriter bw=new BinaryWriter(fs);
				// Writes image 0 of the bitmap that ShowBitmap last read.
				bitm.ExtractDDS(ref bw,0);
			}
		}
		private void bitmapInject_Click(object sender, System.EventArgs e) {
			bitmapOFD.FileName=name0TB.Text+".dds";
			if(bitmapOFD.ShowDialog()==DialogResult.OK) {
				FileStream fs=new FileStream(bitmapOFD.FileName,FileMode.Open);
				BinaryReader br=new BinaryReader(fs);
				// InjectDDS returns a status text. The preview is then read again so it shows the
				// injected image.
				MessageBox.Show(bitm.InjectDDS(br,0));
				ShowBitmap((MatgmmItem)namesLB.SelectedItem);
			}
		}
		/// <summary>
		/// Routes a control change into the matching field of the selected entry. A failed
		/// int.Parse, such as empty or non-numeric text, is swallowed by the empty catch. The entry
		/// keeps its old value and no Edited event is raised.
		/// </summary>
		private void SomethingChanged(object sender, System.EventArgs e) {
			if(userinput) {
				MatgmmItem item=items[namesLB.SelectedIndex];
				// Every sender is a TextBox, CheckBox or ComboBox, so the Control cast holds. For
				// combo boxes this text goes unused, because their branches read SelectedItem
				// instead.
				string tbValue=((Control)sender).Text;
				try {
					if(sender==valueTB) {
						item.Value=int.Parse(tbValue);
					} else if(sender==nextvalueTB) {
						item.NextValue=int.Parse(tbValue);
					} else if(sender==name0TB) {
						item.Names[0]=tbValue;
					} else if(sender==name1TB) {
						item.Names[1]=tbValue;
					} else if(sender==name2TB) {
						item.Names[2]=tbValue;
					} else if(sender==name3TB) {
						item.Names[3]=tbValue;
					} else if(sender==name4TB) {
						item.Names[4]=tbValue;
					} else if(sender==name5TB) {
						item.Names[5]=tbValue;
					} else if(sender==name6TB) {
						item.Names[6]=tbValue;
					} else if(sender==name7TB) {
						item.Names[7]=tbValue;
					} else if(sender==name8TB) {
						item.Names[8]=tbValue;
					} else if(sender==scenarioTB) {
						item.Scenario=tbValue;
					} else if(sender==desc0TB) {
						item.Descriptions[0]=tbValue;
					} else if(sender==desc1TB) {
						item.Descriptions[1]=tbValue;
					} else if(sender==desc2TB) {
						item.Descriptions[2]=tbValue;
					} else if(sender==desc3TB) {
						item.Descriptions[3]=tbValue;
					} else if(sender==desc4TB) {
						item.Descriptions[4]=tbValue;
					} else if(sender==desc5TB) {
						item.Descriptions[5]=tbValue;
					} else if(sender==desc6TB) {
						item.Descriptions[6]=tbValue;
					} else if(sender==desc7TB) {
						item.Descriptions[7]=tbValue;
					} else if(sender==desc8TB) {
						item.Descriptions[8]=tbValue;
					} else if(sender==lockedCB) {
						item.Locked=this.lockedCB.Checked;
					} else if(sender==teamOptionsCB) {
						// Every item in these boxes is a ComboItem from BuildComboBoxes or
						// SetComboBox, so the cast holds and Value is the stored number.
						item.TeamOptions=((ComboItem)teamOptionsCB.SelectedItem).Value;
					} else if(sender==unknownCB) {
						item.Unknown=((ComboItem)unknownCB.SelectedItem).Value;
					} else if(sender==unknown2CB) {
						item.Unknown2=((ComboItem)unknown2CB.SelectedItem).Value;
					}
					// Text boxes raise TextChanged on each keystroke, so typing a name raises one
					// Edited action per character.
					OnAction(this,new ActionEventArgs(MetaAction.Edited));
				} catch {}
			}
		}
		private void BuildComboBoxes() {
			// Clearing first means a repeated call starts fresh instead of doubling the lists.
			teamOptionsCB.Items.Clear();
			teamOptionsCB.Items.Add(new ComboItem(0,"1 Team Only (0)"));
			// The hex in each label is the stored value. For example, 134742528 is 0x08080200.
			teamOptionsCB.Items.Add(new ComboItem(134742528,"2 Teams CTF/INF Teams TS (08080200)"));
			teamOptionsCB.Items.Add(new ComboItem(134743040,"2 Teams CTF/INF Teams TS (08080400)"));
			teamOptionsCB.Items.Add(new ComboItem(134742536,"8 Teams CTF/INF Teams TS (08080208)"));
			unknownCB.Items.Clear();
			unknownCB.Items.Add(new ComboItem(0,"Empty"));
			unknownCB.Items.Add(new ComboItem(134744072,"Map (08080808)"));
			unknownCB.Items.Add(new ComboItem(526344,"Map Small? (00080808)"));
			unknown2CB.Items.Clear();
			unknown2CB.Items.Add(new ComboItem(0,"Empty"));
			unknown2CB.Items.Add(new ComboItem(520,"Map (00000208)"));
			unknown2CB.Items.Add(new ComboItem(1032,"Map (00000408)"));
		}
		private void SetComboBox(ComboBox cb,int value) {
			for(int i=0;i<cb.Items.Count;i++) {
				// Matching is by stored value, not by label, and the first item with that value
				// wins.
				if(((ComboItem)cb.Items[i]).Value==value) {
					cb.SelectedIndex=i;
					return;
				}
			}
			// A value missing from the list is appended and kept, so later entries with the same
			// value match it. The uint cast makes negatives print as eight hex digits, so -1 shows
			// as FFFFFFFF.
			cb.Items.Add(new ComboItem(value,"Unknown ("+((uint)value).ToString("X8")+")"));
			cb.SelectedIndex=cb.Items.Count-1;
		}
		private void loadMI_Click(object sender, System.EventArgs e) {
			MatgmmItem item=(MatgmmItem)namesLB.SelectedItem;
			if(item!=null) {
				if(xmlOFD.ShowDialog()==DialogResult.OK) {
					// The returned path names a DDS image to inject. An empty string means there
					// is none.
					string imagefile=item.LoadFromXML(xmlOFD.FileName);
					string message="Map settings loaded from file.";
					int value=item.Value;
					while(ValueExists(item,value)) value+=100;
					// NextValue is reset to match only when the value had to change; otherwise the
					// loaded NextValue stays.
					if(item.Value!=value) {
						item.Value=value;
						item.NextValue=value;
					}
					// ShowMap refreshes the controls with userinput off, so the whole load raises
					// a single Edited action here.
					ShowMap(item);
					OnAction(this,new ActionEventArgs(MetaAction.Edited));
					// Without a bitmap of its own the entry has none to inject into; the one
					// still held is the last entry's.
					if (imagefile!="" && !item.Bitmap.Valid) {
						message+="\nBitmap not found.";
					} else if (imagefile!="") {
						try {
							// Only FileNotFoundException is caught, and it gives the same message
							// as an entry without a bitmap.
							FileStream fs=new FileStream(imagefile,FileMode.Open,FileAccess.Read);
							BinaryReader br=new BinaryReader(fs);
							// ShowMap has just reloaded bitm from this entry's own bitmap, so the
							// image is injected into this entry.
							message+="\n"+bitm.InjectDDS(br,0);
							ShowBitmap(item);
						} catch(FileNotFoundException) {
							message+="\nBitmap not found.";
						}
					}
					MessageBox.Show(message);
				}
			}
		}
		private bool ValueExists(MatgmmItem newitem,int value) {
			// A linear scan over all entries, run once for each candidate value tried in
			// loadMI_Click.
			foreach(MatgmmItem item in items) {
				// The entry being loaded is skipped by reference, so its own old value never
				// counts as a clash.
				if(item!=newitem && item.Value==value) {
					return true;
				}
			}
			return false;
		}
		private void saveMI_Click(object sender, System.EventArgs e) {
			MatgmmItem item=(MatgmmItem)namesLB.SelectedItem;
			if(item!=null) {
				// The first name suggests the file name, and the dialog's default extension adds
				// .xml.
				xmlSFD.FileName=item.Names[0];
				if(xmlSFD.ShowDialog()==DialogResult.OK) {
					item.SaveToXML(xmlSFD.FileName);
				};
			}
		}
		#endregion
	}
}
