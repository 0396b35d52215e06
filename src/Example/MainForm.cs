using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using System.IO;
using System.Text;
using Microsoft.Win32;
using PluginControl;
using BitmControl;
using System.Xml;

namespace Example
{
	/// <summary>
	/// Summary description for MainForm.
	/// </summary>
	public class MainForm : System.Windows.Forms.Form
	{
		/// <summary>
		/// Signing covers the file from SIGN_START to the end, starts the XOR at INIT_SUM and
		/// stores the result at SIG_POS.
		/// </summary>
		private const int SIGN_START = 0x800;
		private const int SIG_POS = 0x2d0;
		private const int INIT_SUM = 0;

		#region Forms componnets

		private System.Windows.Forms.MainMenu mainMenu;
		private System.Windows.Forms.MenuItem fileMenuItem;
		private System.Windows.Forms.MenuItem openMenuItem;
		private System.Windows.Forms.MenuItem closeMenuItem;
		private System.Windows.Forms.MenuItem sepMenuItem;
		private System.Windows.Forms.MenuItem quitMenuItem;
		public System.Windows.Forms.TreeView itemsTreeView;
		private System.Windows.Forms.GroupBox mapGroupBox;
		private System.Windows.Forms.GroupBox itemGroupBox;
		private System.Windows.Forms.Label filenameLabel;
		private System.Windows.Forms.Label offsetLabel;
		private System.Windows.Forms.Label valueLabel;
		private System.Windows.Forms.Label metaLabel;
		private System.Windows.Forms.Label identLabel;
		private System.Windows.Forms.Label sizeLabel;
		private System.Windows.Forms.Button extractButton;
		private System.Windows.Forms.SaveFileDialog metaSaveFileDialog;
		private System.Windows.Forms.TextBox filenameTextBox;
		private System.Windows.Forms.Panel filenamePanel;
		private System.Windows.Forms.Panel offsetPanel;
		private System.Windows.Forms.TextBox offsetTextBox;
		private System.Windows.Forms.Panel valuePanel;
		private System.Windows.Forms.TextBox valueTextBox;
		private System.Windows.Forms.Panel metaPanel;
		private System.Windows.Forms.TextBox metaTextBox;
		private System.Windows.Forms.Panel identPanel;
		private System.Windows.Forms.TextBox identTextBox;
		private System.Windows.Forms.Panel sizePanel;
		private System.Windows.Forms.TextBox sizeTextBox;
		private System.Windows.Forms.Panel sidePanel;
		private System.Windows.Forms.Panel leftPanel;
		private System.Windows.Forms.GroupBox metaGroupBox;
		private System.Windows.Forms.MenuItem plugineditorMenuItem;
		private System.Windows.Forms.MenuItem colorpreviewMenuItem;
		private System.Windows.Forms.Button injectButton;
		private System.Windows.Forms.OpenFileDialog metaOpenFileDialog;
		private System.Windows.Forms.Button swapButton;
		private System.Windows.Forms.Panel dependencyPanel;
		private System.Windows.Forms.ColumnHeader tagColumnHeader;
		private System.Windows.Forms.ColumnHeader filenameColumnHeader;
		private System.Windows.Forms.ListView dependencyListView;
		private System.Windows.Forms.MenuItem signMenuItem;
		private System.Windows.Forms.MenuItem openrecentMenuItem;
		private System.Windows.Forms.MenuItem extraMenuItem;
		private System.Windows.Forms.MenuItem counttagsMenuItem;
		private System.Windows.Forms.MenuItem sigMenuItem;
		private System.Windows.Forms.MenuItem viewhexMenuItem;
		private System.Windows.Forms.MenuItem aboutMenuItem;
		private System.Windows.Forms.LinkLabel secondarymagicLinkLabel;
		private System.Windows.Forms.LinkLabel primarymagicLinkLabel;
		private System.Windows.Forms.GroupBox calculatorGroupBox;
		private System.Windows.Forms.ComboBox insert2ComboBox;
		private System.Windows.Forms.ComboBox format2ComboBox;
		private System.Windows.Forms.ComboBox insert1ComboBox;
		private System.Windows.Forms.ComboBox format1ComboBox;
		private System.Windows.Forms.TextBox resultTextBox;
		private System.Windows.Forms.Button subtractButton;
		private System.Windows.Forms.Button addButton;
		private System.Windows.Forms.TextBox val2TextBox;
		private System.Windows.Forms.TextBox val1TextBox;
		private System.Windows.Forms.LinkLabel sigLinkLabel;
		private System.Windows.Forms.ComboBox format3ComboBox;

		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;
		private System.Windows.Forms.MenuItem sep2MenuItem;
		private System.Windows.Forms.MenuItem sep3MenuItem;
		private System.Windows.Forms.MenuItem datatoolsMenuItem;

		#endregion

		public static string Version="v0.5.4";
		private enum PluginType{Plugin,Bitmap,Model,Sound,Nothing}
		private System.Windows.Forms.MenuItem hexcompareMenuItem;
		private H2Plugin currentH2Plugin;
		private System.Windows.Forms.OpenFileDialog openFileDialog;
		private System.Windows.Forms.MenuItem lookupMenuItem;
		private H2Bitmap currentH2Bitmap;
		// The Main Menu map list plug-in while its matg is shown, else null.
		private Beltero.PluginList metaPlugins = null;
		private System.Windows.Forms.MenuItem sep6MenuItem;
		private System.Windows.Forms.MenuItem filetypeMenuItem ;
	 
		/// <summary>
		/// Creates a map object
		/// </summary>
		public Beltero.Map halo2map;

		public System.IO.FileStream sharedmap = null;
		public System.IO.FileStream mainmenumap = null;
        public System.IO.FileStream spsharedmap = null;
		private System.Windows.Forms.MenuItem sep4MenuItem;
		private System.Windows.Forms.MenuItem findMI;
		private System.Windows.Forms.ContextMenu dependencyContextMenu;
		private System.Windows.Forms.MenuItem changeMenuItem;
		private System.Windows.Forms.MenuItem gotoMenuItem;
		private System.Windows.Forms.MenuItem lookupitemMenuItem;
		private System.Windows.Forms.MenuItem sep5MenuItem;
		private System.Windows.Forms.MenuItem recursiveMenuItem;
		private System.Windows.Forms.Button saveButton;
		private System.Windows.Forms.ComboBox tagsComboBox;
		private System.Windows.Forms.Label tagLabel;
		public string Return;
		

		public MainForm()
		{
			InitializeComponent();
			InitializePlugin();
			ShowPlugin(PluginType.Nothing);
		}

		#region dispose and init Component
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

		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(MainForm));
			this.mainMenu = new System.Windows.Forms.MainMenu();
			this.fileMenuItem = new System.Windows.Forms.MenuItem();
			this.openMenuItem = new System.Windows.Forms.MenuItem();
			this.openrecentMenuItem = new System.Windows.Forms.MenuItem();
			this.signMenuItem = new System.Windows.Forms.MenuItem();
			this.closeMenuItem = new System.Windows.Forms.MenuItem();
			this.sepMenuItem = new System.Windows.Forms.MenuItem();
			this.quitMenuItem = new System.Windows.Forms.MenuItem();
			this.datatoolsMenuItem = new System.Windows.Forms.MenuItem();
			this.viewhexMenuItem = new System.Windows.Forms.MenuItem();
			this.hexcompareMenuItem = new System.Windows.Forms.MenuItem();
			this.sep2MenuItem = new System.Windows.Forms.MenuItem();
			this.findMI = new System.Windows.Forms.MenuItem();
			this.sep4MenuItem = new System.Windows.Forms.MenuItem();
			this.lookupMenuItem = new System.Windows.Forms.MenuItem();
			this.colorpreviewMenuItem = new System.Windows.Forms.MenuItem();
			this.extraMenuItem = new System.Windows.Forms.MenuItem();
			this.counttagsMenuItem = new System.Windows.Forms.MenuItem();
			this.sigMenuItem = new System.Windows.Forms.MenuItem();
			this.sep3MenuItem = new System.Windows.Forms.MenuItem();
			this.plugineditorMenuItem = new System.Windows.Forms.MenuItem();
			this.sep6MenuItem = new System.Windows.Forms.MenuItem();
			this.filetypeMenuItem = new System.Windows.Forms.MenuItem();
			this.aboutMenuItem = new System.Windows.Forms.MenuItem();
			this.itemsTreeView = new System.Windows.Forms.TreeView();
			this.mapGroupBox = new System.Windows.Forms.GroupBox();
			this.sigLinkLabel = new System.Windows.Forms.LinkLabel();
			this.secondarymagicLinkLabel = new System.Windows.Forms.LinkLabel();
			this.primarymagicLinkLabel = new System.Windows.Forms.LinkLabel();
			this.itemGroupBox = new System.Windows.Forms.GroupBox();
			this.dependencyPanel = new System.Windows.Forms.Panel();
			this.dependencyListView = new System.Windows.Forms.ListView();
			this.tagColumnHeader = new System.Windows.Forms.ColumnHeader();
			this.filenameColumnHeader = new System.Windows.Forms.ColumnHeader();
			this.dependencyContextMenu = new System.Windows.Forms.ContextMenu();
			this.changeMenuItem = new System.Windows.Forms.MenuItem();
			this.gotoMenuItem = new System.Windows.Forms.MenuItem();
			this.sizePanel = new System.Windows.Forms.Panel();
			this.sizeTextBox = new System.Windows.Forms.TextBox();
			this.sizeLabel = new System.Windows.Forms.Label();
			this.injectButton = new System.Windows.Forms.Button();
			this.extractButton = new System.Windows.Forms.Button();
			this.identPanel = new System.Windows.Forms.Panel();
			this.identTextBox = new System.Windows.Forms.TextBox();
			this.identLabel = new System.Windows.Forms.Label();
			this.metaPanel = new System.Windows.Forms.Panel();
			this.metaTextBox = new System.Windows.Forms.TextBox();
			this.metaLabel = new System.Windows.Forms.Label();
			this.valuePanel = new System.Windows.Forms.Panel();
			this.valueTextBox = new System.Windows.Forms.TextBox();
			this.swapButton = new System.Windows.Forms.Button();
			this.valueLabel = new System.Windows.Forms.Label();
			this.offsetPanel = new System.Windows.Forms.Panel();
			this.offsetTextBox = new System.Windows.Forms.TextBox();
			this.offsetLabel = new System.Windows.Forms.Label();
			this.filenamePanel = new System.Windows.Forms.Panel();
			this.filenameTextBox = new System.Windows.Forms.TextBox();
			this.filenameLabel = new System.Windows.Forms.Label();
			this.metaSaveFileDialog = new System.Windows.Forms.SaveFileDialog();
			this.sidePanel = new System.Windows.Forms.Panel();
			this.metaGroupBox = new System.Windows.Forms.GroupBox();
			this.leftPanel = new System.Windows.Forms.Panel();
			this.calculatorGroupBox = new System.Windows.Forms.GroupBox();
			this.format3ComboBox = new System.Windows.Forms.ComboBox();
			this.insert2ComboBox = new System.Windows.Forms.ComboBox();
			this.format2ComboBox = new System.Windows.Forms.ComboBox();
			this.insert1ComboBox = new System.Windows.Forms.ComboBox();
			this.format1ComboBox = new System.Windows.Forms.ComboBox();
			this.resultTextBox = new System.Windows.Forms.TextBox();
			this.subtractButton = new System.Windows.Forms.Button();
			this.addButton = new System.Windows.Forms.Button();
			this.val2TextBox = new System.Windows.Forms.TextBox();
			this.val1TextBox = new System.Windows.Forms.TextBox();
			this.metaOpenFileDialog = new System.Windows.Forms.OpenFileDialog();
			this.openFileDialog = new System.Windows.Forms.OpenFileDialog();
			this.lookupitemMenuItem = new System.Windows.Forms.MenuItem();
			this.sep5MenuItem = new System.Windows.Forms.MenuItem();
			this.recursiveMenuItem = new System.Windows.Forms.MenuItem();
			this.saveButton = new System.Windows.Forms.Button();
			this.tagsComboBox = new System.Windows.Forms.ComboBox();
			this.tagLabel = new System.Windows.Forms.Label();
			this.mapGroupBox.SuspendLayout();
			this.itemGroupBox.SuspendLayout();
			this.dependencyPanel.SuspendLayout();
			this.sizePanel.SuspendLayout();
			this.identPanel.SuspendLayout();
			this.metaPanel.SuspendLayout();
			this.valuePanel.SuspendLayout();
			this.offsetPanel.SuspendLayout();
			this.filenamePanel.SuspendLayout();
			this.sidePanel.SuspendLayout();
			this.leftPanel.SuspendLayout();
			this.calculatorGroupBox.SuspendLayout();
			this.SuspendLayout();
			// 
			// mainMenu
			// 
			this.mainMenu.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
																					 this.fileMenuItem,
																					 this.datatoolsMenuItem,
																					 this.extraMenuItem,
																					 this.aboutMenuItem});
			// 
			// fileMenuItem
			// 
			this.fileMenuItem.Index = 0;
			this.fileMenuItem.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
																						  this.openMenuItem,
																						  this.openrecentMenuItem,
																						  this.signMenuItem,
																						  this.closeMenuItem,
																						  this.sepMenuItem,
																						  this.quitMenuItem});
			this.fileMenuItem.Text = "&File";
			// 
			// openMenuItem
			// 
			this.openMenuItem.Index = 0;
			this.openMenuItem.Shortcut = System.Windows.Forms.Shortcut.CtrlO;
			this.openMenuItem.Text = "&Open";
			this.openMenuItem.Click += new System.EventHandler(this.openMenuItem_Click);
			// 
			// openrecentMenuItem
			// 
			this.openrecentMenuItem.Index = 1;
			this.openrecentMenuItem.Text = "Open &Recent";
			// 
			// signMenuItem
			// 
			this.signMenuItem.Index = 2;
			this.signMenuItem.Shortcut = System.Windows.Forms.Shortcut.CtrlS;
			this.signMenuItem.Text = "&Sign";
			this.signMenuItem.Click += new System.EventHandler(this.signMenuItem_Click);
			// 
			// closeMenuItem
			// 
			this.closeMenuItem.Index = 3;
			this.closeMenuItem.Text = "&Close";
			this.closeMenuItem.Click += new System.EventHandler(this.closeMenuItem_Click);
			// 
			// sepMenuItem
			// 
			this.sepMenuItem.Index = 4;
			this.sepMenuItem.Text = "-";
			// 
			// quitMenuItem
			// 
			this.quitMenuItem.Index = 5;
			this.quitMenuItem.Text = "&Quit";
			this.quitMenuItem.Click += new System.EventHandler(this.quitMenuItem_Click);
			// 
			// datatoolsMenuItem
			// 
			this.datatoolsMenuItem.Index = 1;
			this.datatoolsMenuItem.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
																							  this.viewhexMenuItem,
																							  this.hexcompareMenuItem,
																							  this.sep2MenuItem,
																							  this.findMI,
																							  this.lookupitemMenuItem,
																							  this.sep4MenuItem,
																							  this.lookupMenuItem,
																							  this.colorpreviewMenuItem,
																							  this.sep5MenuItem,
																							  this.recursiveMenuItem});
			this.datatoolsMenuItem.Text = "&Data Tools";
			// 
			// viewhexMenuItem
			// 
			this.viewhexMenuItem.Index = 0;
			this.viewhexMenuItem.Shortcut = System.Windows.Forms.Shortcut.CtrlH;
			this.viewhexMenuItem.Text = "View &Hex";
			this.viewhexMenuItem.Click += new System.EventHandler(this.viewhexMenuItem_Click);
			// 
			// hexcompareMenuItem
			// 
			this.hexcompareMenuItem.Index = 1;
			this.hexcompareMenuItem.Text = "Hex &Compare";
			this.hexcompareMenuItem.Click += new System.EventHandler(this.hexcompareMenuItem_Click);
			// 
			// sep2MenuItem
			// 
			this.sep2MenuItem.Index = 2;
			this.sep2MenuItem.Text = "-";
			// 
			// findMI
			// 
			this.findMI.Index = 3;
			this.findMI.Shortcut = System.Windows.Forms.Shortcut.CtrlF;
			this.findMI.Text = "&Find Item";
			this.findMI.Click += new System.EventHandler(this.findMI_Click);
			// 
			// sep4MenuItem
			// 
			this.sep4MenuItem.Index = 5;
			this.sep4MenuItem.Text = "-";
			// 
			// lookupMenuItem
			// 
			this.lookupMenuItem.Index = 6;
			this.lookupMenuItem.Shortcut = System.Windows.Forms.Shortcut.CtrlL;
			this.lookupMenuItem.Text = "&Offset Lookup";
			this.lookupMenuItem.Click += new System.EventHandler(this.lookupMenuItem_Click);
			// 
			// colorpreviewMenuItem
			// 
			this.colorpreviewMenuItem.Index = 7;
			this.colorpreviewMenuItem.Text = "Color &Preview";
			this.colorpreviewMenuItem.Click += new System.EventHandler(this.ColorViewerClick);
			// 
			// extraMenuItem
			// 
			this.extraMenuItem.Index = 2;
			this.extraMenuItem.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
																						  this.counttagsMenuItem,
																						  this.sigMenuItem,
																						  this.sep3MenuItem,
																						  this.plugineditorMenuItem,
																						  this.sep6MenuItem,
																						  this.filetypeMenuItem});
			this.extraMenuItem.Text = "&Extra";
			// 
			// counttagsMenuItem
			// 
			this.counttagsMenuItem.Index = 0;
			this.counttagsMenuItem.Text = "Count Tags";
			this.counttagsMenuItem.Click += new System.EventHandler(this.counttagsMenuItem_Click);
			// 
			// sigMenuItem
			// 
			this.sigMenuItem.Index = 1;
			this.sigMenuItem.Text = "Encryptomatic Signature";
			this.sigMenuItem.Click += new System.EventHandler(this.sigMenuItem_Click);
			// 
			// sep3MenuItem
			// 
			this.sep3MenuItem.Index = 2;
			this.sep3MenuItem.Text = "-";
			// 
			// plugineditorMenuItem
			// 
			this.plugineditorMenuItem.Index = 3;
			this.plugineditorMenuItem.Text = "Plugin Editor";
			this.plugineditorMenuItem.Click += new System.EventHandler(this.PluginEditorClick);
			// 
			// sep6MenuItem
			// 
			this.sep6MenuItem.Index = 4;
			this.sep6MenuItem.Text = "-";
			// 
			// filetypeMenuItem
			// 
			this.filetypeMenuItem.Index = 5;
			this.filetypeMenuItem.Text = "H2 Map Filetype";
			this.filetypeMenuItem.Click += new System.EventHandler(this.filetypeMenuItem_Click);
			// 
			// aboutMenuItem
			// 
			this.aboutMenuItem.Index = 3;
			this.aboutMenuItem.Text = "&About";
			this.aboutMenuItem.Click += new System.EventHandler(this.aboutMenuItem_Click);
			// 
			// itemsTreeView
			// 
			this.itemsTreeView.Dock = System.Windows.Forms.DockStyle.Fill;
			this.itemsTreeView.HideSelection = false;
			this.itemsTreeView.ImageIndex = -1;
			this.itemsTreeView.Location = new System.Drawing.Point(0, 176);
			this.itemsTreeView.Name = "itemsTreeView";
			this.itemsTreeView.Nodes.AddRange(new System.Windows.Forms.TreeNode[] {
																					  new System.Windows.Forms.TreeNode("No Map Loaded")});
			this.itemsTreeView.SelectedImageIndex = -1;
			this.itemsTreeView.Size = new System.Drawing.Size(344, 307);
			this.itemsTreeView.Sorted = true;
			this.itemsTreeView.TabIndex = 0;
			this.itemsTreeView.DoubleClick += new System.EventHandler(this.itemsTreeView_DoubleClick);
			this.itemsTreeView.AfterSelect += new System.Windows.Forms.TreeViewEventHandler(this.itemsTreeView_AfterSelect);
			// 
			// mapGroupBox
			// 
			this.mapGroupBox.Controls.AddRange(new System.Windows.Forms.Control[] {
																					  this.sigLinkLabel,
																					  this.secondarymagicLinkLabel,
																					  this.primarymagicLinkLabel});
			this.mapGroupBox.Dock = System.Windows.Forms.DockStyle.Top;
			this.mapGroupBox.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.mapGroupBox.Location = new System.Drawing.Point(0, 0);
			this.mapGroupBox.Name = "mapGroupBox";
			this.mapGroupBox.Size = new System.Drawing.Size(344, 72);
			this.mapGroupBox.TabIndex = 1;
			this.mapGroupBox.TabStop = false;
			this.mapGroupBox.Text = "Map Information:";
			// 
			// sigLinkLabel
			// 
			this.sigLinkLabel.Dock = System.Windows.Forms.DockStyle.Top;
			this.sigLinkLabel.Location = new System.Drawing.Point(3, 48);
			this.sigLinkLabel.Name = "sigLinkLabel";
			this.sigLinkLabel.Size = new System.Drawing.Size(338, 16);
			this.sigLinkLabel.TabIndex = 4;
			this.sigLinkLabel.TabStop = true;
			this.sigLinkLabel.Text = "Signature:";
			this.sigLinkLabel.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.sigLinkLabel_LinkClicked);
			// 
			// secondarymagicLinkLabel
			// 
			this.secondarymagicLinkLabel.Dock = System.Windows.Forms.DockStyle.Top;
			this.secondarymagicLinkLabel.Location = new System.Drawing.Point(3, 32);
			this.secondarymagicLinkLabel.Name = "secondarymagicLinkLabel";
			this.secondarymagicLinkLabel.Size = new System.Drawing.Size(338, 16);
			this.secondarymagicLinkLabel.TabIndex = 3;
			this.secondarymagicLinkLabel.TabStop = true;
			this.secondarymagicLinkLabel.Text = "Secondary Magic:";
			this.secondarymagicLinkLabel.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.secondarymagicLinkLabel_LinkClicked);
			// 
			// primarymagicLinkLabel
			// 
			this.primarymagicLinkLabel.Dock = System.Windows.Forms.DockStyle.Top;
			this.primarymagicLinkLabel.Location = new System.Drawing.Point(3, 16);
			this.primarymagicLinkLabel.Name = "primarymagicLinkLabel";
			this.primarymagicLinkLabel.Size = new System.Drawing.Size(338, 16);
			this.primarymagicLinkLabel.TabIndex = 1;
			this.primarymagicLinkLabel.TabStop = true;
			this.primarymagicLinkLabel.Text = "Primary Magic:";
			this.primarymagicLinkLabel.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.primarymagicLinkLabel_LinkClicked);
			// 
			// itemGroupBox
			// 
			this.itemGroupBox.Controls.AddRange(new System.Windows.Forms.Control[] {
																					   this.dependencyPanel,
																					   this.sizePanel,
																					   this.identPanel,
																					   this.metaPanel,
																					   this.valuePanel,
																					   this.offsetPanel,
																					   this.filenamePanel});
			this.itemGroupBox.Dock = System.Windows.Forms.DockStyle.Top;
			this.itemGroupBox.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.itemGroupBox.Location = new System.Drawing.Point(344, 0);
			this.itemGroupBox.Name = "itemGroupBox";
			this.itemGroupBox.Size = new System.Drawing.Size(376, 272);
			this.itemGroupBox.TabIndex = 2;
			this.itemGroupBox.TabStop = false;
			this.itemGroupBox.Text = "Item Information:";
			// 
			// dependencyPanel
			// 
			this.dependencyPanel.Controls.AddRange(new System.Windows.Forms.Control[] {
																						 this.dependencyListView});
			this.dependencyPanel.Dock = System.Windows.Forms.DockStyle.Fill;
			this.dependencyPanel.Location = new System.Drawing.Point(3, 160);
			this.dependencyPanel.Name = "dependencyPanel";
			this.dependencyPanel.Size = new System.Drawing.Size(370, 109);
			this.dependencyPanel.TabIndex = 15;
			// 
			// dependencyListView
			// 
			this.dependencyListView.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
																								 this.tagColumnHeader,
																								 this.filenameColumnHeader});
			this.dependencyListView.ContextMenu = this.dependencyContextMenu;
			this.dependencyListView.Dock = System.Windows.Forms.DockStyle.Fill;
			this.dependencyListView.FullRowSelect = true;
			this.dependencyListView.Location = new System.Drawing.Point(0, 0);
			this.dependencyListView.Name = "dependencyListView";
			this.dependencyListView.Size = new System.Drawing.Size(370, 109);
			this.dependencyListView.TabIndex = 0;
			this.dependencyListView.View = System.Windows.Forms.View.Details;
			this.dependencyListView.Resize += new System.EventHandler(this.dependencyListView_Resize);
			this.dependencyListView.DoubleClick += new System.EventHandler(this.dependencyListView_DoubleClick);
			// 
			// tagColumnHeader
			// 
			this.tagColumnHeader.Text = "Tag";
			this.tagColumnHeader.Width = 50;
			// 
			// filenameColumnHeader
			// 
			this.filenameColumnHeader.Text = "Filename";
			this.filenameColumnHeader.Width = 274;
			// 
			// dependencyContextMenu
			// 
			this.dependencyContextMenu.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
																								   this.changeMenuItem,
																								   this.gotoMenuItem});
			// 
			// changeMenuItem
			// 
			this.changeMenuItem.Index = 0;
			this.changeMenuItem.Text = "&Change";
			this.changeMenuItem.Click += new System.EventHandler(this.changeMenuItem_Click);
			// 
			// gotoMenuItem
			// 
			this.gotoMenuItem.Index = 1;
			this.gotoMenuItem.Text = "&Go To...";
			this.gotoMenuItem.Click += new System.EventHandler(this.gotoMenuItem_Click);
			// 
			// sizePanel
			// 
			this.sizePanel.Controls.AddRange(new System.Windows.Forms.Control[] {
																					this.sizeTextBox,
																					this.sizeLabel,
																					this.injectButton,
																					this.extractButton});
			this.sizePanel.Dock = System.Windows.Forms.DockStyle.Top;
			this.sizePanel.DockPadding.Left = 5;
			this.sizePanel.DockPadding.Right = 2;
			this.sizePanel.Location = new System.Drawing.Point(3, 136);
			this.sizePanel.Name = "sizePanel";
			this.sizePanel.Size = new System.Drawing.Size(370, 24);
			this.sizePanel.TabIndex = 13;
			// 
			// sizeTextBox
			// 
			this.sizeTextBox.Dock = System.Windows.Forms.DockStyle.Fill;
			this.sizeTextBox.Location = new System.Drawing.Point(53, 0);
			this.sizeTextBox.Name = "sizeTextBox";
			this.sizeTextBox.ReadOnly = true;
			this.sizeTextBox.Size = new System.Drawing.Size(171, 20);
			this.sizeTextBox.TabIndex = 6;
			this.sizeTextBox.Text = "";
			// 
			// sizeLabel
			// 
			this.sizeLabel.Dock = System.Windows.Forms.DockStyle.Left;
			this.sizeLabel.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.sizeLabel.Location = new System.Drawing.Point(5, 0);
			this.sizeLabel.Name = "sizeLabel";
			this.sizeLabel.Size = new System.Drawing.Size(48, 24);
			this.sizeLabel.TabIndex = 5;
			this.sizeLabel.Text = "Size:";
			// 
			// injectButton
			// 
			this.injectButton.Dock = System.Windows.Forms.DockStyle.Right;
			this.injectButton.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.injectButton.Location = new System.Drawing.Point(224, 0);
			this.injectButton.Name = "injectButton";
			this.injectButton.Size = new System.Drawing.Size(72, 24);
			this.injectButton.TabIndex = 14;
			this.injectButton.Text = "&Inject Meta";
			this.injectButton.Click += new System.EventHandler(this.injectButton_Click);
			// 
			// extractButton
			// 
			this.extractButton.Dock = System.Windows.Forms.DockStyle.Right;
			this.extractButton.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.extractButton.Location = new System.Drawing.Point(296, 0);
			this.extractButton.Name = "extractButton";
			this.extractButton.Size = new System.Drawing.Size(72, 24);
			this.extractButton.TabIndex = 6;
			this.extractButton.Tag = "nothing";
			this.extractButton.Text = "&Extract Meta";
			this.extractButton.Click += new System.EventHandler(this.extractButton_Click);
			// 
			// identPanel
			// 
			this.identPanel.Controls.AddRange(new System.Windows.Forms.Control[] {
																					 this.identTextBox,
																					 this.identLabel});
			this.identPanel.Dock = System.Windows.Forms.DockStyle.Top;
			this.identPanel.DockPadding.Left = 5;
			this.identPanel.DockPadding.Right = 2;
			this.identPanel.Location = new System.Drawing.Point(3, 112);
			this.identPanel.Name = "identPanel";
			this.identPanel.Size = new System.Drawing.Size(370, 24);
			this.identPanel.TabIndex = 12;
			// 
			// identTextBox
			// 
			this.identTextBox.Dock = System.Windows.Forms.DockStyle.Fill;
			this.identTextBox.Location = new System.Drawing.Point(53, 0);
			this.identTextBox.Name = "identTextBox";
			this.identTextBox.ReadOnly = true;
			this.identTextBox.Size = new System.Drawing.Size(315, 20);
			this.identTextBox.TabIndex = 5;
			this.identTextBox.Text = "";
			// 
			// identLabel
			// 
			this.identLabel.Dock = System.Windows.Forms.DockStyle.Left;
			this.identLabel.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.identLabel.Location = new System.Drawing.Point(5, 0);
			this.identLabel.Name = "identLabel";
			this.identLabel.Size = new System.Drawing.Size(48, 24);
			this.identLabel.TabIndex = 4;
			this.identLabel.Text = "Ident:";
			// 
			// metaPanel
			// 
			this.metaPanel.Controls.AddRange(new System.Windows.Forms.Control[] {
																					this.metaTextBox,
																					this.metaLabel});
			this.metaPanel.Dock = System.Windows.Forms.DockStyle.Top;
			this.metaPanel.DockPadding.Left = 5;
			this.metaPanel.DockPadding.Right = 2;
			this.metaPanel.Location = new System.Drawing.Point(3, 88);
			this.metaPanel.Name = "metaPanel";
			this.metaPanel.Size = new System.Drawing.Size(370, 24);
			this.metaPanel.TabIndex = 11;
			// 
			// metaTextBox
			// 
			this.metaTextBox.Dock = System.Windows.Forms.DockStyle.Fill;
			this.metaTextBox.Location = new System.Drawing.Point(53, 0);
			this.metaTextBox.Name = "metaTextBox";
			this.metaTextBox.ReadOnly = true;
			this.metaTextBox.Size = new System.Drawing.Size(315, 20);
			this.metaTextBox.TabIndex = 4;
			this.metaTextBox.Text = "";
			// 
			// metaLabel
			// 
			this.metaLabel.Dock = System.Windows.Forms.DockStyle.Left;
			this.metaLabel.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.metaLabel.Location = new System.Drawing.Point(5, 0);
			this.metaLabel.Name = "metaLabel";
			this.metaLabel.Size = new System.Drawing.Size(48, 24);
			this.metaLabel.TabIndex = 3;
			this.metaLabel.Text = "Meta:";
			// 
			// valuePanel
			// 
			this.valuePanel.Controls.AddRange(new System.Windows.Forms.Control[] {
																					 this.valueTextBox,
																					 this.swapButton,
																					 this.valueLabel});
			this.valuePanel.Dock = System.Windows.Forms.DockStyle.Top;
			this.valuePanel.DockPadding.Left = 5;
			this.valuePanel.DockPadding.Right = 2;
			this.valuePanel.Location = new System.Drawing.Point(3, 64);
			this.valuePanel.Name = "valuePanel";
			this.valuePanel.Size = new System.Drawing.Size(370, 24);
			this.valuePanel.TabIndex = 10;
			// 
			// valueTextBox
			// 
			this.valueTextBox.Dock = System.Windows.Forms.DockStyle.Fill;
			this.valueTextBox.Location = new System.Drawing.Point(53, 0);
			this.valueTextBox.Name = "valueTextBox";
			this.valueTextBox.ReadOnly = true;
			this.valueTextBox.Size = new System.Drawing.Size(275, 20);
			this.valueTextBox.TabIndex = 3;
			this.valueTextBox.Text = "";
			// 
			// swapButton
			// 
			this.swapButton.Dock = System.Windows.Forms.DockStyle.Right;
			this.swapButton.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.swapButton.Location = new System.Drawing.Point(328, 0);
			this.swapButton.Name = "swapButton";
			this.swapButton.Size = new System.Drawing.Size(40, 24);
			this.swapButton.TabIndex = 4;
			this.swapButton.Text = "&Swap";
			this.swapButton.Click += new System.EventHandler(this.swapButton_Click);
			// 
			// valueLabel
			// 
			this.valueLabel.Dock = System.Windows.Forms.DockStyle.Left;
			this.valueLabel.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.valueLabel.Location = new System.Drawing.Point(5, 0);
			this.valueLabel.Name = "valueLabel";
			this.valueLabel.Size = new System.Drawing.Size(48, 24);
			this.valueLabel.TabIndex = 2;
			this.valueLabel.Text = "Value:";
			// 
			// offsetPanel
			// 
			this.offsetPanel.Controls.AddRange(new System.Windows.Forms.Control[] {
																					  this.offsetTextBox,
																					  this.tagLabel,
																					  this.tagsComboBox,
																					  this.offsetLabel});
			this.offsetPanel.Dock = System.Windows.Forms.DockStyle.Top;
			this.offsetPanel.DockPadding.Left = 5;
			this.offsetPanel.DockPadding.Right = 2;
			this.offsetPanel.Location = new System.Drawing.Point(3, 40);
			this.offsetPanel.Name = "offsetPanel";
			this.offsetPanel.Size = new System.Drawing.Size(370, 24);
			this.offsetPanel.TabIndex = 9;
			// 
			// offsetTextBox
			// 
			this.offsetTextBox.Dock = System.Windows.Forms.DockStyle.Fill;
			this.offsetTextBox.Location = new System.Drawing.Point(53, 0);
			this.offsetTextBox.Name = "offsetTextBox";
			this.offsetTextBox.ReadOnly = true;
			this.offsetTextBox.Size = new System.Drawing.Size(227, 20);
			this.offsetTextBox.TabIndex = 2;
			this.offsetTextBox.Text = "";
			// 
			// offsetLabel
			// 
			this.offsetLabel.Dock = System.Windows.Forms.DockStyle.Left;
			this.offsetLabel.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.offsetLabel.Location = new System.Drawing.Point(5, 0);
			this.offsetLabel.Name = "offsetLabel";
			this.offsetLabel.Size = new System.Drawing.Size(48, 24);
			this.offsetLabel.TabIndex = 1;
			this.offsetLabel.Text = "Offset:";
			// 
			// filenamePanel
			// 
			this.filenamePanel.Controls.AddRange(new System.Windows.Forms.Control[] {
																						this.filenameTextBox,
																						this.filenameLabel,
																						this.saveButton});
			this.filenamePanel.Dock = System.Windows.Forms.DockStyle.Top;
			this.filenamePanel.DockPadding.Left = 5;
			this.filenamePanel.DockPadding.Right = 2;
			this.filenamePanel.Location = new System.Drawing.Point(3, 16);
			this.filenamePanel.Name = "filenamePanel";
			this.filenamePanel.Size = new System.Drawing.Size(370, 24);
			this.filenamePanel.TabIndex = 8;
			// 
			// filenameTextBox
			// 
			this.filenameTextBox.Dock = System.Windows.Forms.DockStyle.Fill;
			this.filenameTextBox.Location = new System.Drawing.Point(53, 0);
			this.filenameTextBox.Name = "filenameTextBox";
			this.filenameTextBox.ReadOnly = true;
			this.filenameTextBox.Size = new System.Drawing.Size(275, 20);
			this.filenameTextBox.TabIndex = 7;
			this.filenameTextBox.Text = "";
			// 
			// filenameLabel
			// 
			this.filenameLabel.Dock = System.Windows.Forms.DockStyle.Left;
			this.filenameLabel.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.filenameLabel.Location = new System.Drawing.Point(5, 0);
			this.filenameLabel.Name = "filenameLabel";
			this.filenameLabel.Size = new System.Drawing.Size(48, 24);
			this.filenameLabel.TabIndex = 0;
			this.filenameLabel.Text = "Filename:";
			this.filenameLabel.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// metaSaveFileDialog
			// 
			this.metaSaveFileDialog.DefaultExt = "meta";
			this.metaSaveFileDialog.Filter = "Meta Files (*.meta)|*.meta";
			this.metaSaveFileDialog.Title = "Save meta to...";
			// 
			// sidePanel
			// 
			this.sidePanel.Controls.AddRange(new System.Windows.Forms.Control[] {
																					this.metaGroupBox,
																					this.itemGroupBox,
																					this.leftPanel});
			this.sidePanel.Dock = System.Windows.Forms.DockStyle.Fill;
			this.sidePanel.Location = new System.Drawing.Point(0, 0);
			this.sidePanel.Name = "sidePanel";
			this.sidePanel.Size = new System.Drawing.Size(720, 483);
			this.sidePanel.TabIndex = 4;
			// 
			// metaGroupBox
			// 
			this.metaGroupBox.Dock = System.Windows.Forms.DockStyle.Fill;
			this.metaGroupBox.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.metaGroupBox.Location = new System.Drawing.Point(344, 272);
			this.metaGroupBox.Name = "metaGroupBox";
			this.metaGroupBox.Size = new System.Drawing.Size(376, 211);
			this.metaGroupBox.TabIndex = 9;
			this.metaGroupBox.TabStop = false;
			this.metaGroupBox.Text = "Meta:";
			// 
			// leftPanel
			// 
			this.leftPanel.Controls.AddRange(new System.Windows.Forms.Control[] {
																					this.itemsTreeView,
																					this.calculatorGroupBox,
																					this.mapGroupBox});
			this.leftPanel.Dock = System.Windows.Forms.DockStyle.Left;
			this.leftPanel.Location = new System.Drawing.Point(0, 0);
			this.leftPanel.Name = "leftPanel";
			this.leftPanel.Size = new System.Drawing.Size(344, 483);
			this.leftPanel.TabIndex = 7;
			// 
			// calculatorGroupBox
			// 
			this.calculatorGroupBox.Controls.AddRange(new System.Windows.Forms.Control[] {
																							 this.format3ComboBox,
																							 this.insert2ComboBox,
																							 this.format2ComboBox,
																							 this.insert1ComboBox,
																							 this.format1ComboBox,
																							 this.resultTextBox,
																							 this.subtractButton,
																							 this.addButton,
																							 this.val2TextBox,
																							 this.val1TextBox});
			this.calculatorGroupBox.Dock = System.Windows.Forms.DockStyle.Top;
			this.calculatorGroupBox.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.calculatorGroupBox.Location = new System.Drawing.Point(0, 72);
			this.calculatorGroupBox.Name = "calculatorGroupBox";
			this.calculatorGroupBox.Size = new System.Drawing.Size(344, 104);
			this.calculatorGroupBox.TabIndex = 5;
			this.calculatorGroupBox.TabStop = false;
			this.calculatorGroupBox.Text = "Calculator:";
			// 
			// format3ComboBox
			// 
			this.format3ComboBox.Items.AddRange(new object[] {
																 "Hex to Space Del. Hex",
																 "Endian Swap"});
			this.format3ComboBox.Location = new System.Drawing.Point(200, 72);
			this.format3ComboBox.Name = "format3ComboBox";
			this.format3ComboBox.Size = new System.Drawing.Size(128, 21);
			this.format3ComboBox.TabIndex = 20;
			this.format3ComboBox.Text = "<< Reformat";
			this.format3ComboBox.SelectedIndexChanged += new System.EventHandler(this.format3ComboBox_SelectedIndexChanged);
			// 
			// insert2ComboBox
			// 
			this.insert2ComboBox.Items.AddRange(new object[] {
																 "Primary Magic",
																 "Secondary Magic",
																 "Signature",
																 "Offset",
																 "Meta Value",
																 "Meta Offset",
																 "Ident"});
			this.insert2ComboBox.Location = new System.Drawing.Point(12, 40);
			this.insert2ComboBox.Name = "insert2ComboBox";
			this.insert2ComboBox.Size = new System.Drawing.Size(112, 21);
			this.insert2ComboBox.TabIndex = 19;
			this.insert2ComboBox.Text = "Insert >>";
			this.insert2ComboBox.SelectedIndexChanged += new System.EventHandler(this.insert2ComboBox_SelectedIndexChanged);
			// 
			// format2ComboBox
			// 
			this.format2ComboBox.Items.AddRange(new object[] {
																 "Bytes to Hex",
																 "Space Del. Hex to Hex",
																 "Endian Swap"});
			this.format2ComboBox.Location = new System.Drawing.Point(200, 40);
			this.format2ComboBox.Name = "format2ComboBox";
			this.format2ComboBox.Size = new System.Drawing.Size(128, 21);
			this.format2ComboBox.TabIndex = 18;
			this.format2ComboBox.Text = "<< Reformat";
			this.format2ComboBox.SelectedIndexChanged += new System.EventHandler(this.format2ComboBox_SelectedIndexChanged);
			// 
			// insert1ComboBox
			// 
			this.insert1ComboBox.Items.AddRange(new object[] {
																 "Primary Magic",
																 "Secondary Magic",
																 "Signature",
																 "Offset",
																 "Meta Value",
																 "Meta Offset",
																 "Ident"});
			this.insert1ComboBox.Location = new System.Drawing.Point(12, 16);
			this.insert1ComboBox.Name = "insert1ComboBox";
			this.insert1ComboBox.Size = new System.Drawing.Size(112, 21);
			this.insert1ComboBox.TabIndex = 17;
			this.insert1ComboBox.Text = "Insert >>";
			this.insert1ComboBox.SelectedIndexChanged += new System.EventHandler(this.insert1ComboBox_SelectedIndexChanged);
			// 
			// format1ComboBox
			// 
			this.format1ComboBox.Items.AddRange(new object[] {
																 "Bytes to Hex",
																 "Space Del. Hex to Hex",
																 "Endian Swap"});
			this.format1ComboBox.Location = new System.Drawing.Point(200, 16);
			this.format1ComboBox.Name = "format1ComboBox";
			this.format1ComboBox.Size = new System.Drawing.Size(128, 21);
			this.format1ComboBox.TabIndex = 16;
			this.format1ComboBox.Text = "<< Reformat";
			this.format1ComboBox.SelectedIndexChanged += new System.EventHandler(this.format1ComboBox_SelectedIndexChanged);
			// 
			// resultTextBox
			// 
			this.resultTextBox.Location = new System.Drawing.Point(132, 72);
			this.resultTextBox.Name = "resultTextBox";
			this.resultTextBox.Size = new System.Drawing.Size(60, 20);
			this.resultTextBox.TabIndex = 15;
			this.resultTextBox.Text = "";
			// 
			// subtractButton
			// 
			this.subtractButton.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.subtractButton.Location = new System.Drawing.Point(64, 72);
			this.subtractButton.Name = "subtractButton";
			this.subtractButton.Size = new System.Drawing.Size(56, 23);
			this.subtractButton.TabIndex = 13;
			this.subtractButton.Text = "Subtract";
			this.subtractButton.Click += new System.EventHandler(this.subtractButton_Click);
			// 
			// addButton
			// 
			this.addButton.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.addButton.Location = new System.Drawing.Point(8, 72);
			this.addButton.Name = "addButton";
			this.addButton.Size = new System.Drawing.Size(48, 23);
			this.addButton.TabIndex = 12;
			this.addButton.Text = "Add";
			this.addButton.Click += new System.EventHandler(this.addButton_Click);
			// 
			// val2TextBox
			// 
			this.val2TextBox.Location = new System.Drawing.Point(132, 40);
			this.val2TextBox.Name = "val2TextBox";
			this.val2TextBox.Size = new System.Drawing.Size(60, 20);
			this.val2TextBox.TabIndex = 11;
			this.val2TextBox.Text = "";
			// 
			// val1TextBox
			// 
			this.val1TextBox.Location = new System.Drawing.Point(132, 16);
			this.val1TextBox.Name = "val1TextBox";
			this.val1TextBox.Size = new System.Drawing.Size(60, 20);
			this.val1TextBox.TabIndex = 10;
			this.val1TextBox.Text = "";
			// 
			// metaOpenFileDialog
			// 
			this.metaOpenFileDialog.Filter = "Meta Files (*.meta)|*.meta";
			this.metaOpenFileDialog.Title = "Inject meta from...";
			// 
			// openFileDialog
			// 
			this.openFileDialog.DefaultExt = "map";
			this.openFileDialog.Filter = "Halo 2 Maps (*.map)|*.map";
			this.openFileDialog.Title = "Open Halo 2 Map file...";
			// 
			// lookupitemMenuItem
			// 
			this.lookupitemMenuItem.Index = 4;
			this.lookupitemMenuItem.Text = "&Lookup Item";
			this.lookupitemMenuItem.Click += new System.EventHandler(this.lookupitemMenuItem_Click);
			// 
			// sep5MenuItem
			// 
			this.sep5MenuItem.Index = 8;
			this.sep5MenuItem.Text = "-";
			// 
			// recursiveMenuItem
			// 
			this.recursiveMenuItem.Index = 9;
			this.recursiveMenuItem.Text = "&Recursive Extraction";
			this.recursiveMenuItem.Click += new System.EventHandler(this.recursiveMenuItem_Click);
			// 
			// saveButton
			// 
			this.saveButton.Dock = System.Windows.Forms.DockStyle.Right;
			this.saveButton.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.saveButton.Location = new System.Drawing.Point(328, 0);
			this.saveButton.Name = "saveButton";
			this.saveButton.Size = new System.Drawing.Size(40, 24);
			this.saveButton.TabIndex = 8;
			this.saveButton.Text = "S&ave";
			this.saveButton.Click += new System.EventHandler(this.SaveClick);
			// 
			// tagsComboBox
			// 
			this.tagsComboBox.Dock = System.Windows.Forms.DockStyle.Right;
			this.tagsComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.tagsComboBox.Location = new System.Drawing.Point(312, 0);
			this.tagsComboBox.Name = "tagsComboBox";
			this.tagsComboBox.Size = new System.Drawing.Size(56, 21);
			this.tagsComboBox.TabIndex = 3;
			// 
			// tagLabel
			// 
			this.tagLabel.Dock = System.Windows.Forms.DockStyle.Right;
			this.tagLabel.Location = new System.Drawing.Point(280, 0);
			this.tagLabel.Name = "tagLabel";
			this.tagLabel.Size = new System.Drawing.Size(32, 24);
			this.tagLabel.TabIndex = 4;
			this.tagLabel.Text = "Tag:";
			this.tagLabel.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// MainForm
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.ClientSize = new System.Drawing.Size(720, 483);
			this.Controls.AddRange(new System.Windows.Forms.Control[] {
																		  this.sidePanel});
			this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
			this.Menu = this.mainMenu;
			this.MinimumSize = new System.Drawing.Size(664, 512);
			this.Name = "MainForm";
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
			this.Text = "Beltero C# GUI";
			this.Load += new System.EventHandler(this.MainForm_Load);
			this.mapGroupBox.ResumeLayout(false);
			this.itemGroupBox.ResumeLayout(false);
			this.dependencyPanel.ResumeLayout(false);
			this.sizePanel.ResumeLayout(false);
			this.identPanel.ResumeLayout(false);
			this.metaPanel.ResumeLayout(false);
			this.valuePanel.ResumeLayout(false);
			this.offsetPanel.ResumeLayout(false);
			this.filenamePanel.ResumeLayout(false);
			this.sidePanel.ResumeLayout(false);
			this.leftPanel.ResumeLayout(false);
			this.calculatorGroupBox.ResumeLayout(false);
			this.ResumeLayout(false);

		}
		#endregion

		#region plugins
		/// <summary>
		/// Create the plugin objects for bitmaps, models, sounds and other tags
		/// Currently only supports bitmaps.
		/// Best to do it in code to make it easier to "remove" a plugin without
		/// recompiling just for testing purposes.
		/// </summary>
		private void InitializePlugin()
		{
			// Both plugin controls are created once and reused for every item shown.
			currentH2Plugin						= new H2Plugin();
			currentH2Bitmap						= new H2Bitmap();
                        
			currentH2Plugin.AutoScroll			= true;
			currentH2Plugin.Dock				= DockStyle.Fill;
			currentH2Plugin.Location			= new System.Drawing.Point(3, 16);
			currentH2Plugin.Name				= "currentH2Plugin";
			currentH2Plugin.Size	 			= new System.Drawing.Size(370, 96);
			currentH2Plugin.TabIndex			= 0 ;

			currentH2Bitmap.Dock				= DockStyle.Fill;
			currentH2Bitmap.Location			= new System.Drawing.Point(3, 16);
			currentH2Bitmap.Name				= "currentH2Bitmap";
			currentH2Bitmap.Size				= new System.Drawing.Size(370, 96);
			currentH2Bitmap.TabIndex			= 0 ;
		}

		
		private void ShowPlugin(PluginType type) 
		{
			
			// Only one plugin control is shown at a time. PluginType.Nothing leaves the panel
			// empty.
			metaGroupBox.Controls.Clear();
			switch (type)
			{
				case PluginType.Plugin:
					metaGroupBox.Controls.Add(this.currentH2Plugin);
					break;
				case PluginType.Bitmap:
					metaGroupBox.Controls.Add(this.currentH2Bitmap);
					break;
			}
		}
#endregion

		#region functions set 

		/// <summary>
		/// Windows Forms dialogs and the clipboard require a single-threaded apartment.
		/// </summary>
		[STAThread]
		static void Main() 
		{
			// Visual styles must be enabled before any control is created.
			Application.EnableVisualStyles();
			Application.DoEvents();
			Application.Run(new MainForm());
		}
		#endregion

		#region main event handlers

		private void MainForm_Load(object sender, System.EventArgs e)
		{
			
			makeRecentMenu();
			// halo2map must exist before OpenMap or any handler tests Opened.
			halo2map = new Beltero.Map();
			this.Text = "Beltero C# GUI " + Version;

			//whats the .map extention handled by
			RegistryKey key = Registry.ClassesRoot.OpenSubKey(".map");

			if (key!=null)
				if ((string)(key.GetValue("")) == "halo2mapfile")
			{
				filetypeMenuItem.Checked = true;
			}

			string[] args = Environment.GetCommandLineArgs();
			// args[0] is the executable, so a single file argument, as passed by the "%1"
			// association command, opens that map.
			if (args.Length == 2) 
			{
				OpenMap(args[1]);
			}
		}

		private void addButton_Click(object sender, System.EventArgs e)
		{
			try
			{
				resultTextBox.Text = hexCalc(true).ToString("X8");
			}
			catch
			{}
		}

		private void subtractButton_Click(object sender, System.EventArgs e)
		{
			try
			{
				resultTextBox.Text = hexCalc(false).ToString("X8");
			}
			catch
			{}
		}

		private uint hexCalc(bool add)
		{
			uint val1;
			uint val2;

			try
			{
				val1 = Convert.ToUInt32(val1TextBox.Text, 16);
				val2 = Convert.ToUInt32(val2TextBox.Text, 16);
			}
			catch (OverflowException)
			{
				MessageBox.Show("Value entered is too high", "Illegal value:");
				// After the warning, the result box shows 00000000.
				return 0;
			}
			uint result = 0;
			// Arithmetic wraps in uint. Example: 1 minus 2 gives FFFFFFFF.
			if (add)
			{
				result = val1 + val2;
			}
			else
			{
				result = val1 - val2;
			}
			return result;
		}
		
		#endregion

		#region calculator
		private void insert1ComboBox_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			insert(insert1ComboBox.SelectedIndex, val1TextBox);
		}

		private void insert2ComboBox_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			insert(insert2ComboBox.SelectedIndex, val2TextBox);
		}

		private void insert(int index, System.Windows.Forms.TextBox target)
		{
			if (halo2map.Opened)
			{
			string offset = "";
			string meta = "";
			string metaoffset = "";
			string ident = "";
			TreeNode selecteditem = itemsTreeView.SelectedNode; 
			if (selecteditem != null && selecteditem.Text != "No Map Loaded")
			{
				uint itemindex			= uint.Parse(((string)selecteditem.Tag).Substring(1));
				Beltero.MapIndexItem item	= halo2map.Index.Item(itemindex);
				offset				= item.Offset.ToString("X8");
				// Shows the value with its bytes reversed, the order in which it appears in a hex
				// view.
				meta				= ReverseEndian(item.MetaOffset).ToString("X8");
				// The map-relative meta value minus SecondaryMagic gives the meta's file offset.
				metaoffset			= (item.MetaOffset - halo2map.SecondaryMagic).ToString("X8");
				ident				= item.Ident.ToString("X8");
			}
			// The cases follow the order of the Insert combo items: Primary Magic, Secondary
			// Magic, Signature, Offset, Meta Value, Meta Offset, Ident.
			switch (index)
			{ 
				case 0:
					target.Text = halo2map.Magic.ToString("X8");
					break;
				case 1:
					target.Text = halo2map.SecondaryMagic.ToString("X8");
					break;
				case 2:
					target.Text = halo2map.Signature.ToString("X8");
					break;
				case 3:
					target.Text = offset;
					break;
				case 4:
					target.Text = meta;
					break;
				case 5:
					target.Text = metaoffset;
					break;
				case 6:
					target.Text = ident;
					break;
				default:break;
			}
		}
		}

		private void format1ComboBox_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			try
			{
				format(format1ComboBox.SelectedIndex, val1TextBox);
			}
			catch
			{}
		}

		private void format2ComboBox_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			try
			{
				format(format2ComboBox.SelectedIndex, val2TextBox);
			}
			catch
			{}
		}

		private void format3ComboBox_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			try
			{
				// Adding 3 maps this combo's two items onto format cases 3 and 4.
				format(format3ComboBox.SelectedIndex + 3, resultTextBox);
			}
			catch
			{}
		}

		/// <summary>
		/// Formats the textbox text either from ASCII to hex, spaced to unspaced or endian reverse.
		/// </summary>
		/// <param name="index">The action to take; 0=Bytes to hex, 1=spaced to unspace hex, 2=endian, 3=unspaced to spaced hex, 4=endian</param>
		/// <param name="target">The textbox whose text is reformatted</param>
		private void format(int index, System.Windows.Forms.TextBox target)
		{
			uint convert = 0;

			switch (index)
			{ 
				// Only the first four ASCII characters are used, and fewer than four throws.
				// Example: "bitm" becomes "6269746D".
				case 0: //bytes to hex
					byte[] text = System.Text.Encoding.ASCII.GetBytes(target.Text);
					target.Text = text[0].ToString("X2") 
						+ text[1].ToString("X2") 
						+ text[2].ToString("X2")
						+ text[3].ToString("X2");
					break;
				// Needs at least four space-separated parts. Example: "12 34 56 78" becomes
				// "12345678".
				case 1: //spaced to unspaced hex
					string[] spaced = target.Text.Split(new Char[]{' '});
					target.Text = spaced[0] + spaced[1] + spaced[2] + spaced[3];
					break;
				case 2: //endian
					try
					{
						convert = Convert.ToUInt32(target.Text, 16);
					}
					catch (OverflowException)
					{
						MessageBox.Show("Value entered is too high", "Illegal value:");
						break;
					}
					target.Text = ReverseEndian(convert).ToString("X8");
					break;
				// Needs at least eight characters. Example: "12345678" becomes "12 34 56 78".
				case 3: //unspaced to spaced hex
					string unspaced	= target.Text;
					target.Text		= "";
					for (int i = 0; i < 8; i++)
					{
						if (i == 2 | i == 4 | i == 6)
						{
							target.Text += " ";
						}
						target.Text += unspaced[i];
					}
					break;
				case 4: //reverse endian
					try
					{
						convert = Convert.ToUInt32(target.Text, 16);
					}
					catch (OverflowException)
					{
						MessageBox.Show("Value entered is too high", "Illegal value:");
						break;
					}
					target.Text = ReverseEndian(convert).ToString("X8");
					break;

				default:break;
			}
		}

		#endregion

		private void ShowMetaForCurrentNode()
		{
			if (halo2map.Opened)
			{
				TreeNode selectednode = itemsTreeView.SelectedNode;
				if (selectednode != null && selectednode.Text != "No Map Loaded")
				{
					//if not tag count node
					if (!((string)selectednode.Tag).StartsWith("t"))
					{
						string tag = ((string)selectednode.Tag).Substring(1);
						if (tag != "nothing")
						{
							uint itemindex = uint.Parse(tag);
							Beltero.MapIndexItem item = halo2map.Index.Item(itemindex);
							ShowHex showhex = new ShowHex(item, halo2map, this);
							showhex.Show();
							showhex.Go();
						}
					}
					else
					{
						CountNode(selectednode);
					}
				}
				else
				{
					MessageBox.Show("Please select an item to view it's meta", "Error:");
				}
			}
			else
			{
				MessageBox.Show("Please open a map and select the item you want to view", "Error:");
			}
		}

		#region main menu handlers
		private void viewhexMenuItem_Click(object sender, System.EventArgs e)
		{
			ShowMetaForCurrentNode();
		}

		private void hexcompareMenuItem_Click(object sender, System.EventArgs e)
		{
			MessageBox.Show("Removed for the moment");
		}

		private void dependencyListView_Resize(object sender, System.EventArgs e)
		{
			// 80 pixels are left for the 50-pixel tag column plus the border and scroll bar.
			dependencyListView.Columns[1].Width = dependencyListView.Width - 80;
		}

		/// <summary>
		/// Scans an mapindexitem's meta for dependencies, and places them in the dependencyListView
		/// </summary>
		/// <param name="item"></param>
		private void ScanDependencies(Beltero.MapIndexItem item)
		{
			System.IO.BinaryReader br = new System.IO.BinaryReader(halo2map.stream);
			br.BaseStream.Seek(item.MetaOffset - halo2map.SecondaryMagic, System.IO.SeekOrigin.Begin);
			dependencyListView.Items.Clear();
			string tag = "";
			string nexttag = "";
			uint ident = 0xffffffff;
			// The scan covers exactly item.Size bytes, starting at the meta's file offset
			// (MetaOffset minus SecondaryMagic).
			long end = br.BaseStream.Position + item.Size;


			//while there is still meta to read
			while (br.BaseStream.Position < end)
			{
				try
				{
					//read a tag, ignore it if it's not a valid tag
					tag = Beltero.MapIndexTag.ReadTag(ref br);
					// Every four-byte word is tried as a tag. When two tags appear back to back,
					// the second one is used with the ident that follows it.
					if (Beltero.Map.IsTag(Reverse(tag))) 
					{
						//...try and read another...
						nexttag = Beltero.MapIndexTag.ReadTag(ref br);
						//...if it's really another tag...
						if (Beltero.Map.IsTag(Reverse(nexttag)))
						{
							// ...use it instead of the first
							tag = nexttag;
						}
						else
						{
							// ...go back to where tag should be then.
							br.BaseStream.Position -= 4;
						}
						//read the ident
						ident = br.ReadUInt32();

						System.Windows.Forms.ListViewItem lvitem= new System.Windows.Forms.ListViewItem(new string[]{Reverse(tag), halo2map.Index.ItemByIdent(ident).Filename});
						// Position minus 8 is where the tag starts (4 bytes of tag plus 4 of
						// ident). SwapItem and gotoMenuItem parse this "offset ident" string.
						lvitem.Tag = (br.BaseStream.Position - 8).ToString("X8") + " " + ident.ToString("X8");
						dependencyListView.Items.Add(lvitem);
					}
				}
				catch
				{
				}
			}
		}

		private void swapButton_Click(object sender, System.EventArgs e)
		{
			string tag = (string)extractButton.Tag;
			if (halo2map.Opened && tag != "nothing")
			{
				// extractButton.Tag holds the selected item's index as a string, or "nothing" when
				// no item is shown.
				uint itemindex			= uint.Parse(tag);
				Beltero.MapIndexItem item	= halo2map.Index.Item(itemindex);
			
				SwapForm swapform = new SwapForm(this);
				swapform.Type = SwapType.Item;
				swapform.Show();
				swapform.LoadTags(ref itemsTreeView, Reverse(item.Tag), item.Filename);
				swapform.itemindex = itemindex;
			}
		}

		private void dependencyListView_SelectedIndexChanged(object sender, System.EventArgs e)
		{
		}
		#endregion

		#region onitemclick
		private void itemsTreeView_AfterSelect(object sender, System.Windows.Forms.TreeViewEventArgs e)
		{
			TreeNode selectednode = itemsTreeView.SelectedNode;
			if (selectednode != null && selectednode.Text != "No Map Loaded")
			{
				//if not tag count node
				if (!((string)selectednode.Tag).StartsWith("t"))
				{
					ShowMeta(uint.Parse(((string)selectednode.Tag).Substring(1)));
				}
				else
				{
					CountNode(selectednode);
				}
			}
		}

		private void itemsTreeView_DoubleClick(object sender, System.EventArgs e)
		{
			ShowMetaForCurrentNode();
		}
		#endregion

		#region  main menu file event handlers

		private void openMenuItem_Click(object sender, System.EventArgs e)
		{
			if (this.checkOpen())
			{
				return;
			}
			if (this.openFileDialog.ShowDialog() == DialogResult.OK) 
			{
				this.OpenMap(this.openFileDialog.FileName);
			}
		}
		
		/// <summary>
		/// Returns true when the user keeps the open map, which tells callers to abort. Returns
		/// false when nothing was open or the map was closed.
		/// </summary>
		private bool checkOpen()
		{
			if (halo2map.Opened)
			{
				if (MessageBox.Show("File opened, do you want to close it?", "File Opened", MessageBoxButtons.YesNo, MessageBoxIcon.Information) == DialogResult.Yes)
				{
					this.CloseMaps();
					this.ShowOnScreen();
					return false;
				}
				return true;
			}
			return false;
		}


		private void OpenMap(string filename)
		{

			// Each call to OpenMap runs this check, including opens from the recent menu and the
			// command line.
			if (this.checkOpen())
			{
				return;
			}
			int result = halo2map.Open(filename, false);
			// Open returns 0 to stop quietly, 1 for an opened map and 2 for a file that is not a
			// map.
			if (result == 0) 
			{
				return;
			}
			else if (result == 1)
			{
				// Companion maps are opened from the same folder with shared read/write access, so
				// the bitmap plugin can read from them while the main map is open.
				try
				{
					if (halo2map.Header.MapType == "Shared")
					{
						this.mainmenumap  = new System.IO.FileStream(Path.Combine(Path.GetDirectoryName(filename), "mainmenu.map"), FileMode.Open, FileAccess.ReadWrite, FileShare.ReadWrite);
					}
					if (halo2map.Header.MapType == "Multi Player" || halo2map.Header.MapType == "Single Player"||halo2map.Header.MapType == "Single Player Shared")
					{
						this.sharedmap = new System.IO.FileStream(Path.Combine(Path.GetDirectoryName(filename), "shared.map"), FileMode.Open, FileAccess.ReadWrite, FileShare.ReadWrite);
						this.mainmenumap  = new System.IO.FileStream(Path.Combine(Path.GetDirectoryName(filename), "mainmenu.map"), FileMode.Open, FileAccess.ReadWrite, FileShare.ReadWrite);
					}
					if (halo2map.Header.MapType == "Single Player")
					{
						this.spsharedmap = new System.IO.FileStream(Path.Combine(Path.GetDirectoryName(filename), "single_player_shared.map"), FileMode.Open, FileAccess.ReadWrite, FileShare.ReadWrite);
					}
				}
				catch (Exception e)
				{
					// A missing companion closes the map and whatever companions were opened.
					this.CloseMaps();
					MessageBox.Show(e.Message, "Could not open the map");
					return;
				}
			
				addRecentFile(filename);
         
				ShowOnScreen();
        // LoadTags reads the tag nodes, so it must run after ShowOnScreen has built the tree.
        LoadTags();
			}
      else if (result == 2)
      {
        System.Windows.Forms.MessageBox.Show("This is not a valid Halo 2 Map File","Invalid File");
      }
		}

		/// <summary>
		/// Closes the map and the shared maps that were opened with it
		/// </summary>
		private void CloseMaps()
		{
			try
			{
				halo2map.Close();
				// Each companion is nulled once closed, so the next map starts without streams
				// left over from this one.
				if (sharedmap != null)
				{
					sharedmap.Close();
					sharedmap = null;
				}
				if (spsharedmap != null)
				{
					spsharedmap.Close();
					spsharedmap = null;
				}
				if (mainmenumap != null)
				{
					mainmenumap.Close();
					mainmenumap = null;
				}
			}
			catch
			{}
		}
		#endregion


		/// <summary>
		/// Checksum is the XOR of every little-endian 32-bit word from 0x800 to the end of the
		/// file, stored at 0x2d0. For example, words 0x00000001 and 0x00000003 give 0x00000002.
		/// </summary>
		private bool signMap(int blockSize, FileStream map)
		{
			SigningProgress prog = new SigningProgress();
			prog.Show();
			prog.Text = "Signing " + map.Name;
			prog.signProgressBar.Minimum = 0;
			// One progress step per block, plus one. A 0x10000-byte map with 4096-byte blocks
			// gives a maximum of 17.
			prog.signProgressBar.Maximum = ((int) (map.Length / blockSize)) + 1;
			prog.signProgressBar.Value = 0;
			Application.DoEvents();
			// Each block must split into whole uints, since the inner loop reads the buffer four
			// bytes at a time.
			if (blockSize % 4 != 0)
			{
				throw new Exception("Block size must be divisible by 4");
			}
			uint result = INIT_SUM;
			// The header before 0x800, which holds the signature itself, is left out of the sum.
			map.Seek(SIGN_START,System.IO.SeekOrigin.Begin);
			byte[] buffer = new byte[blockSize];
			int bytesRead;
			while(map.Position != map.Length)
			{
          Application.DoEvents();
				bytesRead = map.Read(buffer,0,blockSize);
				if (bytesRead == 0)
				{
					break;
				}
				System.IO.MemoryStream ms = new System.IO.MemoryStream(buffer,0,bytesRead,false,false);
				System.IO.BinaryReader br = new System.IO.BinaryReader(ms);
				while(ms.Position != ms.Length)
				{
					result = result ^ br.ReadUInt32();
				}
				prog.signProgressBar.Value++;
			}
			map.Seek(SIG_POS,System.IO.SeekOrigin.Begin);
			System.IO.BinaryWriter bw = new System.IO.BinaryWriter(map);
			bw.Write(result);
			prog.Close();
			// The header copy is re-read from the stream so that the label shows the value just
			// written.
			halo2map.Header.RefreshSig(halo2map.stream);
			sigLinkLabel.Text = "Signature: 0x" + halo2map.Signature.ToString("X8");
			return true;

		}

		private void signMenuItem_Click(object sender, System.EventArgs e)
		{
			if (halo2map.Opened)
			{
				signMap(4096, halo2map.stream);
			}
			else
			{
				MessageBox.Show("Open a map first", "Error:");
			}
		}

		#region misc menu event handlers

		private void aboutMenuItem_Click(object sender, System.EventArgs e)
		{
			About aboutbox = new About();
			aboutbox.Show();
			aboutbox.aboutLabel.Text = "Beltero version: " + Version + "\n\n" +
				"Made by: Alex Sample, Jordan Sample, Casey Sample, thanks to Team One, Team Two, and anyone else who helped!\n\n" +
				"Open Source Halo Modding Tools";
		}

		private void closeMenuItem_Click(object sender, System.EventArgs e)
		{
			this.CloseMaps();
			this.ShowOnScreen();
		}

		private void counttagsMenuItem_Click(object sender, System.EventArgs e)
		{
			try
			{
		  	this.CountTags();
			}
			catch
			{}
		}

		private void sigMenuItem_Click(object sender, System.EventArgs e)
		{
			try
			{
				int result = Beltero.Map.H2CheckSum(0xA9B8C7);
				// H2CheckSum returns -1 when the file cannot be accessed. Any exception is
				// reported as the library being missing.
				if (result == -1)
				{
					MessageBox.Show("Error accessing file.");
					return;
				}
				else
					if (result != 0)
				{
					string value = "0x" + Convert.ToString(result, 16);
					MessageBox.Show("Encryptomatic Signature Written: " + value, "Fantastic...",MessageBoxButtons.OK,MessageBoxIcon.Information);
					return;
				}
			}
			catch
			{
				MessageBox.Show("FabLib.dll is not found, try the built in signer\n\nMenu File -> Sign");
			}
		}
        
		private void PluginEditorClick(object sender, System.EventArgs e)
		{
			PluginEditor pe = new PluginEditor();
			pe.Show();
		}

		private void ColorViewerClick(object sender, System.EventArgs e)
		{
			ShowColor showcolor = new ShowColor();
			showcolor.Show();
			try
			{
				string tag = (string)extractButton.Tag;
				if (tag != "nothing")
				{
					uint index = uint.Parse(tag);
					Beltero.MapIndexItem item = halo2map.Index.Item(index);

					switch (Reverse(item.Tag))
					{
						case "ligh":
							// The values come from the plugin currently loaded, so they belong to
							// the item last passed to ShowMeta. The data must be boxed floats.
							H2Plugin.TAG_STRUCT mainStruct = currentH2Plugin.Structs("Main");
							
							float r = (float)  mainStruct.Value("Light Intensity Red").data;
							float g = (float)  mainStruct.Value("Light Intensity Green").data;
							float b = (float)  mainStruct.Value("Light Intensity Blue").data;
							showcolor.Preview(r,g,b);
							break;
						default:
							break;
					}
				}
			}
			catch {}
		}

		private void quitMenuItem_Click(object sender, System.EventArgs e)
		{
			Application.Exit();
		}

		private void findMI_Click(object sender, System.EventArgs e)
		{
			if (halo2map.Opened)
			{
				FindForm findform = new FindForm(this);
				findform.Show();
			}
		}
		#endregion

		#region meta extraction and injection

		private void extractButton_Click(object sender, System.EventArgs e)
		{
			string tag = (string)extractButton.Tag;
			if (tag != "nothing")
			{
				uint itemindex = uint.Parse(tag);
				Beltero.MapIndexItem item = halo2map.Index.Item(itemindex);
				// The default file name is the last path segment plus the tag, e.g.
				// "foo.bitm.meta".
				metaSaveFileDialog.FileName = item.Filename.Substring(item.Filename.LastIndexOf("\\") + 1) + "." + Reverse(item.Tag) + ".meta";
				if (metaSaveFileDialog.ShowDialog() == DialogResult.OK)
				{
					if (!item.SaveMeta(halo2map.stream, metaSaveFileDialog.FileName, halo2map.SecondaryMagic, halo2map.Index.Item(0).MetaOffset))
					{
						MessageBox.Show("Failed saving meta");
					}
				}
			}
		}

		private void injectButton_Click(object sender, System.EventArgs e)
		{
			string tag = (string)extractButton.Tag;
			if (tag != "nothing")
			{
				uint itemindex = uint.Parse(tag);
				Beltero.MapIndexItem item = halo2map.Index.Item(itemindex);
				if (metaOpenFileDialog.ShowDialog() == DialogResult.OK)
				{
					bool reflexivesFixed = false;
					XmlTextReader xmlReader = null;
					System.IO.FileStream metaStream = new System.IO.FileStream(metaOpenFileDialog.FileName, FileMode.Open, FileAccess.Read);
					// Meta can only be injected over an item at least as large, so the data never
					// runs past the item's own space.
					if (metaStream.Length > item.Size)
					{
						metaStream.Close();
						MessageBox.Show("Injected meta is bigger then current, aborting!");
						return;
					}
					if (!item.InjectMeta(halo2map.stream, metaStream, halo2map.SecondaryMagic))
					{
						metaStream.Close();
						MessageBox.Show("Failed injecting meta! Inject to something bigger");
						return;
					}
					try
					{
						//read the map information the meta was extracted with
						xmlReader = new XmlTextReader(metaOpenFileDialog.FileName + ".xml");
						xmlReader.XmlResolver = null;
						uint magic = 0;
						uint meta = 0;
						uint mapSize = 0;
						uint beginMeta = 0;
						while (xmlReader.Read())
						{
							if (xmlReader.NodeType == XmlNodeType.Element)
							{
								if (xmlReader.LocalName.Equals("Magic"))
								{
									magic = uint.Parse(xmlReader.ReadString(), System.Globalization.NumberStyles.HexNumber);
								}
								else if (xmlReader.LocalName.Equals("Meta"))
								{
									meta = uint.Parse(xmlReader.ReadString(), System.Globalization.NumberStyles.HexNumber);
								}
								else if (xmlReader.LocalName.Equals("MapSize"))
								{
									mapSize = uint.Parse(xmlReader.ReadString());
								}
								else if (xmlReader.LocalName.Equals("BeginMeta"))
								{
									beginMeta = uint.Parse(xmlReader.ReadString());
								}
							}
						}
						// BeginMeta in the XML is a memory address. Subtracting the magic turns it
						// into a file offset, matching the offsets computed below.
						beginMeta -= magic;
						xmlReader.Close();

						//fix the reflexive pointers of the injected meta
						System.IO.BinaryReader br = new System.IO.BinaryReader(halo2map.stream);
						System.IO.BinaryWriter bw = new System.IO.BinaryWriter(halo2map.stream);
						br.BaseStream.Seek(item.MetaOffset - halo2map.SecondaryMagic, System.IO.SeekOrigin.Begin);
						long end = item.MetaOffset - halo2map.SecondaryMagic + metaStream.Length;
						// Any word below 2000 is taken as a reflexive count, and the word after it
						// as that reflexive's pointer.
						while (br.BaseStream.Position < end)
						{
							uint count = br.ReadUInt32();
							if (count < 2000)
							{
								uint pointer = br.ReadUInt32();
								uint offset = pointer - magic;
								// Step back so the write overwrites the pointer. If nothing is
								// written, the pointer word is read again as the next count
								// candidate.
								br.BaseStream.Position -= 4;
								// Only pointers that fall inside the meta range of the map the
								// file was extracted from are rewritten.
								if (offset > beginMeta && offset < mapSize)
								{
									offset = pointer - meta + item.MetaOffset;
									bw.Write(offset);
								}
							}
						}
						reflexivesFixed = true;
					}
					catch (System.IO.FileNotFoundException)
					{}
					catch
					{}
					if (xmlReader != null)
					{
						xmlReader.Close();
					}
					metaStream.Close();
					if (reflexivesFixed)
					{
						MessageBox.Show("Meta injected\n\nReflexives fixed.", "Meta");
						return;
					}
					MessageBox.Show("Meta injected\n\nReflexives fixing failed.", "Meta");
				}
			}
		}
		#endregion

		#region map information links

		private void primarymagicLinkLabel_LinkClicked(object sender, System.Windows.Forms.LinkLabelLinkClickedEventArgs e)
		{
			if (halo2map.Opened)
			{
				Clipboard.SetDataObject(halo2map.Magic.ToString("X8"));
			}
		}

		private void secondarymagicLinkLabel_LinkClicked(object sender, System.Windows.Forms.LinkLabelLinkClickedEventArgs e)
		{
			if (halo2map.Opened)
			{
				Clipboard.SetDataObject(halo2map.SecondaryMagic.ToString("X8"));
			}
		}

		private void sigLinkLabel_LinkClicked(object sender, System.Windows.Forms.LinkLabelLinkClickedEventArgs e)
		{
			if (halo2map.Opened)
			{
				Clipboard.SetDataObject(halo2map.Signature.ToString("X8"));
			}
		}
		#endregion

		#region filetype extention
		private void filetypeMenuItem_Click(object sender, System.EventArgs e)
		{
			this.filetypeMenuItem.Checked=(!this.filetypeMenuItem.Checked); 
			this.Halo2MapFileType(this.filetypeMenuItem.Checked);
			return;
		}

		public void Halo2MapFileType(bool enable)
		{
			//first the extention

			// open subkey .map , or create it if it doesn't exist
			RegistryKey key = Registry.ClassesRoot.OpenSubKey(".map",true);
			if(key==null)key=Registry.ClassesRoot.CreateSubKey(".map");

			// set the .map to halo2mapfile
			if(enable)key.SetValue("","halo2mapfile");
			else key.SetValue("","");

			//now the application

			// open subkey 'halo2mapfile\shell\open\command' or create it if it doesn't exist
			key = Registry.ClassesRoot.OpenSubKey(@"halo2mapfile\shell\open\command",true);
			if(key==null)key=Registry.ClassesRoot.CreateSubKey(@"halo2mapfile\shell\open\command");
			// "%1" receives the clicked file's path, which MainForm_Load picks up from the command
			// line.
			key.SetValue("","\"" + Application.ExecutablePath + "\" \"%1\"");

			// open subkey 'halo2mapfile\shell\open'
			key = Registry.ClassesRoot.OpenSubKey(@"halo2mapfile\shell\open",true);
			key.SetValue("","O&pen with Beltero");

			// open subkey 'halo2mapfile\DefaultIcon' or create it if it doesn't exist
			key = Registry.ClassesRoot.OpenSubKey(@"halo2mapfile\DefaultIcon",true);
			if(key==null)key=Registry.ClassesRoot.CreateSubKey(@"halo2mapfile\DefaultIcon");
			// ",0" selects the first icon in the executable.
			key.SetValue("","\"" + Application.ExecutablePath + "\",0");

			// set the file type name
			key = Registry.ClassesRoot.OpenSubKey(@"halo2mapfile",true);
			key.SetValue("","Halo 2 Map File");
		}

		#endregion

		#region content methods
        
		/// <summary>
		/// Adds the item with the given index to the tree under its tag node
		/// </summary>
		/// <param name="index"></param>

		private void AddItem(uint index)
		{
			Beltero.MapIndexItem item = halo2map.Index.Item(index);
			int nodepos = NodePos(item.Tag);
			TreeNode newnode = new TreeNode(item.Filename);
			// Item nodes carry "i" plus the index. Handlers tell the two node kinds apart by this
			// first letter and strip it with Substring(1).
			newnode.Tag = "i" + index; 
			itemsTreeView.Nodes[nodepos].Nodes.Add(newnode);
		}

		/// <summary>
		/// Gets the index in the tree for a given tag node
		/// </summary>
		/// <param name="tag"></param>
		/// <returns>The index of the tag node</returns>

		private int NodePos(string tag)
		{
			
			int nodepos = -1;
			// The tree is sorted, so a newly added tag node can land anywhere. The loop rescans to
			// find its position instead of assuming it went last.
			while (nodepos == -1)
			{
				
				for (int i = 0; i < itemsTreeView.Nodes.Count; i++)
				{
					if (itemsTreeView.Nodes[i].Text.IndexOf(Reverse(tag)) != -1)
					{
						// Tag nodes carry "t" plus a running item count. A new node starts at "t0"
						// and is counted on the rescan, so the count always equals the number of
						// items added.
						itemsTreeView.Nodes[i].Tag = "t" + (int.Parse(((string)itemsTreeView.Nodes[i].Tag).Substring(1)) + 1);
						nodepos = i;
					}
				}
				if (nodepos == -1)
				{
					TreeNode newnode = new TreeNode(TagString(tag));
					newnode.Tag = "t0";
					itemsTreeView.Nodes.Add(newnode);
				}
			}
			return nodepos;
		}

		#endregion
		
		#region Find and goto stuff
		/// <summary>
		/// look through the map index to see if the given item matches the value
		/// which is given in the given type.
		/// </summary>
		/// <param name="value">in type uint for ident, value and offset, in type string for filename</param>
		/// <param name="item">The MapIndexItem to compare against</param>
		/// <param name="type">The type of the value parameter</param>
		/// <returns>True if item matches value, otherwise false</returns>
		public bool CompareItem(object value, Beltero.MapIndexItem item, FindType type)
		{
			bool found=false;
			switch (type)
			{
				case FindType.Ident:
					// value must be a boxed uint. Any other boxed type throws
					// InvalidCastException, which FindItem turns into "Not found".
					found = (item.Ident == (uint) value);
					break;
				case FindType.Value:
					// "Value" compares the raw index value, while "MetaOffset" compares the file
					// offset after subtracting SecondaryMagic.
					found = (item.MetaOffset == (uint) value);
					break;
				case FindType.Offset:
					found = (item.Offset == (uint) value);
					break;
				case FindType.MetaOffset:
					found = (item.MetaOffset - halo2map.SecondaryMagic == (uint) value);
					break;
				case FindType.Filename:
					//compare the strings
					found = (item.Filename == (string) value);
					break;
			}
			return found;
		}


		/// <summary>
		/// Find and goto an item by ident, meta offset, offset or filename
		/// </summary>
		/// <param name="value">A string if finding by filename. Either a uint or string(with "0x") if finding by any other method.</param>
		/// <param name="type">The type of value</param>
		public void FindItem(object value, FindType type)
		{
			if (!halo2map.Opened)
			{
				return;
			}
			try
			{
				//look through all item nodes
				for (int i = 0; i < itemsTreeView.Nodes.Count; i++)
				{
					for (int j = 0; j < itemsTreeView.Nodes[i].Nodes.Count; j++)
					{
						TreeNode node = itemsTreeView.Nodes[i].Nodes[j];
						if (CompareItem(value, halo2map.Index.Item(uint.Parse(((string)node.Tag).Substring(1))), type))
						{
							itemsTreeView.SelectedNode = node;
							return;
						}
					}
				}	
			}
			catch{}
			//if not found, complain
			MessageBox.Show("Not found");
		}

		#endregion

		#region on-screen data and meta

		/// <summary>
		/// Plugins the item with the given index into the gui,
		/// loading the appropriate plugin
		/// </summary>
		/// <param name="index">Index of the item to show</param>
		public void ShowMeta(uint index)
		{
			Beltero.MapIndexItem item = halo2map.Index.Item(index);
			string tag = Reverse(item.Tag);
			filenameTextBox.Text	= item.Filename;
			offsetTextBox.Text		= "0x" + item.Offset.ToString("X8") + " (Offset)";
			valueTextBox.Text		= "0x" + ReverseEndian(item.MetaOffset).ToString("X8") + " (Data)";
			// The byte-swapped value is kept so that SaveClick can swap it back. Example:
			// 0x12345678 is stored as 0x78563412 and written back as 0x12345678.
			valueTextBox.Tag		= ReverseEndian(item.MetaOffset);
			metaTextBox.Text		= "0x" + (item.MetaOffset - halo2map.SecondaryMagic).ToString("X8") + " (Offset)";
			identTextBox.Text		= "0x" + item.Ident.ToString("X8") + " (Data)";
			sizeTextBox.Text		= item.Size.ToString("##.#") + " b";
			sizeTextBox.Tag			= item.Size;
			// Every handler that acts on "the selected item" reads its index back from here, so
			// this must be set before the plugin code below can throw.
			extractButton.Tag		= index.ToString(); 
			tagsComboBox.Text		= tag;
			metaPlugins				= null;
			
			try
			{
				// The Main Menu map's matg loads a separate "matg-mm" plugin.
				if (tag == "matg" && halo2map.Header.MapType == "Main Menu")
				{
					tag = "matg-mm";
				}
				// '<' and '>' cannot appear in Windows file names, so they become '_' in the
				// plugin name.
				tag						= tag.Replace("<", "_");
				tag						= tag.Replace(">", "_");
	
				
				if (tag == "bitm" )

				{
					ShowPlugin(PluginType.Bitmap);
					currentH2Bitmap.Read(halo2map.stream, 
						(int)(item.MetaOffset - halo2map.SecondaryMagic), 
						halo2map.SecondaryMagic,
						item.Filename,
						this.sharedmap,
						this.mainmenumap,
            this.spsharedmap);
				}
				else if (tag == "matg-mm")
				{
					ShowPlugin(PluginType.Nothing);
					metaPlugins = new Beltero.PluginList(halo2map, item, metaGroupBox, new Halo2.ActionEventHandler(PluginAction));
					metaPlugins.Add(new Halo2.Plugin());
					if (metaPlugins[0].Loaded)
					{
						metaPlugins[0].Plugin.Attach(true);
					}
				}
				else
				{
					
					
					ShowPlugin(PluginType.Plugin);
					currentH2Plugin.LoadPlugin(halo2map.stream,(int)halo2map.SecondaryMagic, (int)(item.MetaOffset - halo2map.SecondaryMagic), tag);
					currentH2Plugin.ReadTagForPlugin();
					currentH2Plugin.LoadPluginUI();
				}
			}
			catch (System.IO.FileNotFoundException) 
			{
			}
			catch (Exception e) 
			{
				// global handler for exceptions while reading meta
				MessageBox.Show(e.Message, "Loading meta");
			}
      
			// Bitmaps skip the dependency scan. The list is cleared so entries from the previously
			// shown item do not remain.
			if (tag != "bitm"){
			ScanDependencies(item);
			}
			else
			{
				dependencyListView.Items.Clear();
			}
		}

		/// <summary>
		/// Writes the edited filename, value, size and tag of the selected item back to the index
		/// </summary>
		private void SaveClick(object sender, System.EventArgs e)
		{
			if (!halo2map.Opened)
			{
				return;
			}
			string tag = (string)extractButton.Tag;
			if (tag == "nothing")
			{
				return;
			}
			uint itemindex = uint.Parse(tag);
			Beltero.MapIndexItem item = halo2map.Index.Item(itemindex);
			item.Filename = filenameTextBox.Text;
			// ReverseEndian undoes the swap that ShowMeta stored in valueTextBox.Tag.
			item.MetaOffset = ReverseEndian((uint)valueTextBox.Tag);
			item.Size = (uint)sizeTextBox.Tag;
			item.Tag = Reverse(tagsComboBox.Text);
			// The edited item is stored back into the index before its entry is written to the
			// file.
			halo2map.Index.SetItem(itemindex, item);
			System.IO.BinaryWriter bw = new System.IO.BinaryWriter(halo2map.stream);
			if (!item.SaveIndexItem(ref bw))
			{
				MessageBox.Show("Failed saving the index entry");
			}
			// The Main Menu map list writes its edits to the map too.
			if (metaPlugins != null && metaPlugins[0].Loaded)
			{
				metaPlugins[0].Plugin.Apply();
			}
		}

		/// <summary>
		/// Shows what a meta plug-in could not read.
		/// </summary>
		private void PluginAction(object sender, Halo2.ActionEventArgs e)
		{
			if (e.Action == Halo2.MetaAction.Invalid)
			{
				MessageBox.Show(e.Message, "Loading meta");
			}
		}

		#endregion		

		#region recent menu stuff

		/// <summary>
		/// Makes the recent files menu from the files stored in the registry in 
		/// HKEY_CURRENT_USER\Software\Beltero\Recent
		/// </summary>
		private void makeRecentMenu()
		{
			this.openrecentMenuItem.MenuItems.Clear();

			RegistryKey key= Registry.CurrentUser.OpenSubKey(@"Software\Beltero\Recent");
			if (key==null) 
			{
				Registry.CurrentUser.CreateSubKey(@"Software\Beltero\Recent");
				key=Registry.CurrentUser.OpenSubKey(@"Software\Beltero\Recent");
			}
			this.openrecentMenuItem.Enabled = key.ValueCount != 0;
			// Sorted by number, as not every registry gives the names in the order they were set.
			string[] names = key.GetValueNames();
			Array.Sort(names);
			foreach(string name in names) 
			{
				openrecentMenuItem.MenuItems.Add(openrecentMenuItem.MenuItems.Count,
					new System.Windows.Forms.MenuItem(key.GetValue(name).ToString(), new System.EventHandler(recentfile_Click),this.GetShortcut(Convert.ToInt32(name))));
			}
			return;
		}

		/// <summary>
		/// Gets the shortcut for a given numeric index in the recent menu
		/// </summary>
		/// <param name="index"></param>
		/// <returns></returns>
		private Shortcut GetShortcut(int index)
		{
			switch (index)
			{
					//ctrl0 - 9 are allowed, anything higher returns Alt0
				case 0 : return Shortcut.Ctrl0;
				case 1 : return Shortcut.Ctrl1;
				case 2 : return Shortcut.Ctrl2;
				case 3 : return Shortcut.Ctrl3;
				case 4 : return Shortcut.Ctrl4;
				case 5 : return Shortcut.Ctrl5;
				case 6 : return Shortcut.Ctrl6;
				case 7 : return Shortcut.Ctrl7;
				case 8 : return Shortcut.Ctrl8;
				case 9 : return Shortcut.Ctrl9;
				default : return Shortcut.Alt0;
			}
		}

		/// <summary>
		/// Adds the given file to the recent files menu, also
		/// removes the oldest of the 5 recent files if there
		/// are already 5 recent files.
		/// </summary>
		/// <param name="filename">The file to add to the recent files</param>
		private void addRecentFile(string filename)
		{
			// The key is created by makeRecentMenu when the form loads.
			RegistryKey key = Registry.CurrentUser.OpenSubKey("Software\\Beltero\\Recent",true);
			string[] filenames = new string[5];
			int foundPlace = 0;


			//move the recent files down the rankings

			// gets the current values and deletes the old values in the same loop
			for(int i = 1;i<6;i++)
			{
				try
				{
					filenames[i-1]=key.GetValue(i.ToString()).ToString();

				}catch{} //ignore the error 
				key.DeleteValue(i.ToString(),false);
				if (filenames[i-1] == filename)
				{
					//if the file already exists in the recent files, take note of where to 
					//put it whilst putting the others in order.
					foundPlace = i;
				}
			}
			//put the newest file in the first position
			key.SetValue("1",filename);

			//this will be used to calculate which position to put the old file name in
			int realpos = 1;

			//this loop adds the old files back into the registry
			for (int i = 0; i < 5; i++)
			{
				// The reopened file is skipped here because it is already in slot 1. Example: with
				// 1=A, 2=B, 3=C, opening B gives 1=B, 2=A, 3=C.
				if (filenames[i] != null && (i+1 != foundPlace))
				{
					realpos++;
					// With five files stored and a new one opened, the old fifth entry reaches
					// position 6 and is dropped.
					if (realpos < 6)
					{
						key.SetValue(realpos.ToString(),filenames[i]);
					}
				}
			}
			//save the registry
			key.Flush();
			
			//the remake the menu
			makeRecentMenu();
		}

		/// <summary>
		/// Event handler for the clicking of a recent file item. Simply opens the map.
		/// </summary>
		private void recentfile_Click(object sender, System.EventArgs e)
		{
			MenuItem cmd = (MenuItem) sender; 
			// The menu text is the full path of the map.
			OpenMap(cmd.Text);
		}
		#endregion

		#region show/hide everything functions

		/// <summary>
		/// Fills the tree and the map information fields for the opened map
		/// </summary>
		private void ShowOnScreen()
		{
			itemsTreeView.Nodes.Clear();
			this.Text = "Beltero C# GUI " + Version;
			primarymagicLinkLabel.Text		= "Primary Magic:";
			secondarymagicLinkLabel.Text	= "Secondary Magic:";
			sigLinkLabel.Text				= "Signature:";
			// Resetting to "nothing" makes the item handlers ignore clicks until an item is shown
			// again.
			extractButton.Tag				= "nothing";
			if (!halo2map.Opened)
			{
				itemsTreeView.Nodes.Add("No Map Loaded");
				return;
			}
			this.Text += " - " + halo2map.Header.Name;
			primarymagicLinkLabel.Text		+= " 0x" + halo2map.Magic.ToString("X8");
			secondarymagicLinkLabel.Text	+= " 0x" + halo2map.SecondaryMagic.ToString("X8");
			sigLinkLabel.Text				+= " 0x" + halo2map.Signature.ToString("X8");
			for (uint i = 0; i < halo2map.Index.ItemCount; i++)
			{
				// Pumping messages every 100 items keeps the window responsive while large indexes
				// load.
				if (i % 100 == 0)
					Application.DoEvents();
				AddItem(i);
			}
		}
		#endregion
		#region other stuff

		public static string Reverse(string tag)
		{
			// Reverses four characters, e.g. "mtib" becomes "bitm". The string needs at least four
			// characters.
			return tag.Substring(3, 1) + tag.Substring(2, 1) 
				+ tag.Substring(1, 1) + tag.Substring(0, 1);
		}

		private string TagString(string tag)
		{
			string output = "[";
			output += Reverse(tag) + "]";
			// TagName receives the bracketed form, e.g. "[bitm]".
			output += " " + Beltero.Map.TagName(output);
			return output;
		}

		private string StripTag(string tag)
		{
			// Tag node text is "[xxxx] name", so characters 1 to 4 are the tag itself.
			return tag.Substring(1, 4);
		}

		/// <summary>
		/// Fills the tag combobox with the tags of the tag nodes in the item tree
		/// </summary>
		private void LoadTags()
		{
			tagsComboBox.Items.Clear();
			for (int i = 0; i < itemsTreeView.Nodes.Count; i++)
			{
				tagsComboBox.Items.Add(StripTag(itemsTreeView.Nodes[i].Text));
			}
		}

		/// <summary>
		/// Counts the number of items with each tag in the item tree
		/// </summary>
		private void CountTags()
		{
			for (int i = 0; i < itemsTreeView.Nodes.Count; i++)
			{
				CountNode(itemsTreeView.Nodes[i]);
			}
		}

		private void CountNode(TreeNode node)
		{
			// The " (N items)" suffix is appended only once per node, however often a node is
			// counted.
			if (node.Text.IndexOf("items") == -1)
				node.Text += " (" + ((string)node.Tag).Substring(1) + " items)";
		}

		/// <summary>
		/// Reverses the endian of the given uint.
		/// </summary>
		/// <param name="x">The uint to reverse</param>
		/// <returns>x in the opposite endian</returns>
		public static uint ReverseEndian(uint x)
		{
			// Swaps byte order, e.g. 0x12345678 becomes 0x78563412.
			return (x << 24) | ((x & 0xff00) << 8) | ((x & 0xff0000) >> 8) | (x >> 24);
		}
		#endregion
		#region dependency event handlers
		private void dependencyListView_DoubleClick(object sender, System.EventArgs e)
		{
			SwapDependency();
		}

		/// <summary>
		/// Shows the swap form for the selected dependency
		/// </summary>
		private void SwapDependency()
		{
			if (!halo2map.Opened)
			{
				return;
			}
			ListViewItem item = dependencyListView.SelectedItems[0];
			
			SwapForm swapform = new SwapForm(this);
			swapform.Type = SwapType.Reflexive;
			swapform.Show();
			swapform.LoadTags(ref itemsTreeView, item.Text, item.SubItems[1].Text);
			// The item being edited is the one currently shown, taken from extractButton.Tag.
			swapform.itemindex = uint.Parse((string)extractButton.Tag);
		}
		#endregion
		
		#region functions called by swapping

		public void SwapItem(uint itemindex, uint newindex, SwapType type, string newtag, bool swap)
		{
			if (type == SwapType.Item)
			{		
				//~CHANGE TAG~
				//Save first for backup and for swap if exchange is true
				Beltero.MapIndexItem item	= halo2map.Index.Item(itemindex);
				Beltero.MapIndexItem newitem	= halo2map.Index.Item(newindex);
				uint OldMeta = item.MetaOffset;
				string OldTag = item.Tag;
				//First the current item

				//write the meta and tag for the index item 
				item.MetaOffset = newitem.MetaOffset;
				item.Tag = newitem.Tag;
	
				//then, if we've chosen to exchange the items
				if (swap) 
				{
					//write the meta and tag for the index item 
					//to the old item
					newitem.MetaOffset = OldMeta;
					newitem.Tag = OldTag;
				}

				//next write to file
				System.IO.BinaryWriter bw	= new System.IO.BinaryWriter(halo2map.stream);
				//first the item
				bw.BaseStream.Seek(item.Offset, System.IO.SeekOrigin.Begin);
				// Tags are stored in reversed character order, so the displayed tag is reversed
				// back before it is written. OldTag is already in stored order.
				bw.Write(Reverse(newtag).ToCharArray());
				bw.BaseStream.Seek(4, System.IO.SeekOrigin.Current);
				bw.Write(item.MetaOffset); 	//we don't need to do any reverse engineering
											//they're same type of variable (uint)
				// if exchange, then do it for the new item
				if (swap)
				{
					// first seek to where the new item is
					bw.BaseStream.Seek(newitem.Offset, System.IO.SeekOrigin.Begin);
					bw.Write(OldTag.ToCharArray());
					bw.BaseStream.Seek(4, System.IO.SeekOrigin.Current);
					bw.Write(newitem.MetaOffset); 	//we don't need to do any reverse engineering
													//they're same type of variable (uint)
					halo2map.Index.SetItem(newindex, newitem);
									
				}
				// The edited copies are stored back into the index so that later reads see the
				// swapped values.
				halo2map.Index.SetItem(itemindex, item);
								
				
			}
			else if (type == SwapType.Reflexive)
			{	
				System.Windows.Forms.ListViewItem reflexiveItem = dependencyListView.SelectedItems[0];
  				uint newIdent;
				// uint.MaxValue is written as the ident itself rather than looked up as an index.
				if( newindex == uint.MaxValue)
				{
					newIdent = newindex;
				}
				else
				{
					newIdent = halo2map.Index.Item(newindex).Ident;
				}

				//get the tag
				string dependencyTag = (string) reflexiveItem.Tag;
				
				string beforeident = dependencyTag.Substring(0,dependencyTag.IndexOf(" "));
				long offset = long.Parse(beforeident, System.Globalization.NumberStyles.HexNumber);

					System.IO.BinaryWriter bw = new System.IO.BinaryWriter(halo2map.stream);
					bw.BaseStream.Seek(offset, System.IO.SeekOrigin.Begin);
					bw.Write(Reverse(newtag).ToCharArray());
					// Writes the tag and then the ident at the offset saved by ScanDependencies,
					// matching the order they were read in.
					bw.Write(newIdent);
		}
			
			ShowMeta(itemindex);
			
		}
		#endregion

		/// <summary>
		/// Show the offset look up form
		/// </summary>
		private void lookupMenuItem_Click(object sender, System.EventArgs e)
		{  
			Lookup lookup = new Lookup(this);
			lookup.Show();
		}

		/// <summary>
		/// Looks through all the meta sections for one contining the given offset. This is 
		/// the method to call from an auxilliary form.
		/// </summary>
		/// <param name="offset">The offset to lookup</param>
		/// <param name="progressBar">The progress bar on the calling form to show progress on</param>
		/// <returns>The filename of the item whose meta contains the given offset, or "No match"</returns>
		public string LookupOffset(uint offset, System.Windows.Forms.ProgressBar progressBar)
		{
			//setup the progress bar
			progressBar.Minimum = 0;
			progressBar.Maximum = (int) halo2map.Index.ItemCount;
			progressBar.Value = 0;
			
			uint current = 0;

			// look thru the meta sections
			foreach (Beltero.MapIndexItem item in halo2map.Index.ItemArray)
			{
				progressBar.Value++;
				current = item.MetaOffset - halo2map.SecondaryMagic;
				// The range is half-open. Meta at 0x1000 with size 0x20 matches offsets 0x1000 to
				// 0x101F, and the first item in index order wins.
				if (offset >= current && offset < current + item.Size)
				{
					return item.Filename; 
				}
			}
			return "No match";
		}

		#region Context menu functions

		private void changeMenuItem_Click(object sender, System.EventArgs e)
		{
			SwapDependency();
		}

		private void gotoMenuItem_Click(object sender, System.EventArgs e)
		{
			if (!halo2map.Opened)
			{
				return;
			}
			ListViewItem item = dependencyListView.SelectedItems[0];
			string tag = (string) item.Tag;
			// The ident is the hex part after the space in the dependency's tag string.
			uint ident = uint.Parse(tag.Substring(tag.IndexOf(" ") + 1), System.Globalization.NumberStyles.HexNumber);
			FindItem(ident, FindType.Ident);
		}

		#endregion
		private void lookupitemMenuItem_Click(object sender, System.EventArgs e)
		{
			// show item lookup and pass itemtree to functions inside it
			if (!halo2map.Opened)
			{
				return;
			}
			LookupitemForm lif = new LookupitemForm(this);
			lif.LoadTags(ref itemsTreeView);

			//if theres an item selected, find it in the tree
			string tag = (string) extractButton.Tag;
				if (tag != "nothing")
				{
					uint itemindex = uint.Parse(tag);
					lif.Item(halo2map.Index.Item(itemindex));
				}

			lif.Show();
		}

    private void recursiveMenuItem_Click(object sender, System.EventArgs e)
    {
      if (!halo2map.Opened)
      {
        return;
      }

      RecursiveForm recursiveForm= new RecursiveForm(this);
      string tag = (string) extractButton.Tag;
      if (tag != "nothing")
      {
        uint itemindex = uint.Parse(tag);
        recursiveForm.Item(halo2map.Index.Item(itemindex), itemindex);
      }

      recursiveForm.Show();
    }

    private void NotReadyYet(object sender, System.EventArgs e)
    {
			MessageBox.Show("Not Ready Yet"); 
    }
  }
}
