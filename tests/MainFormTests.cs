/*
 * Tests the main form against a small multiplayer map from Build. The tests cover opening and
 * refusing files, the tree and detail fields, meta extract and inject, saving the index entry,
 * signing, and the calculator. They also cover offset lookup, the recent-files registry list and
 * the file-type registration. Most tests reopen the written file to confirm that changes reached
 * the disk. The tests that need a bad stream or a missing companion set up that state before the
 * action and restore it before closing.
 */
using System;
using System.IO;
using System.Windows.Forms;
using Microsoft.Win32;
using Example;
using Xunit;

public class MainFormTests
{
	/// <summary>
	/// A multiplayer map: a bitm item, and two shad items whose meta holds a reflexive
	/// (count 1, pointer 16 bytes into the meta) and a reference to the bitm.
	/// </summary>
	internal static TestMap Build()
	{
		// Item 0 is the bitm; the loop adds shad items 1 and 2.
		TestMap map = new TestMap();
		map.Add("bitm", "ui\\logo", new byte[16]);
		for (int i = 1; i < 3; i++)
		{
			byte[] meta = new byte[32];
			map.Add("shad", "shaders\\plain" + i, meta);
			TestMap.Put(meta, 0, 1);
			// The reflexive's pointer is the item's own meta address plus 16, where its one
			// element would lie.
			TestMap.Put(meta, 4, map.Address(i) + 16);
			// Both shaders refer to item 0, the bitm, which the dependency list later shows.
			TestMap.PutTag(meta, 8, "bitm", TestMap.Ident(0));
		}
		return map;
	}

	static string Write(TestMap map)
	{
		return map.Write(TestMap.Dir(), "test.map");
	}

	[Fact]
	public void OpenFillsTreeMagicsAndSignature()
	{
		TestMap map = Build();
		string path = Write(map);
		byte[] file = File.ReadAllBytes(path);
		// 0x2D0 is the signature field; Sign writes its result to the same place.
		TestMap.Put(file, 0x2D0, 0xCAFEBABE);
		File.WriteAllBytes(path, file);
		MainForm main = Ui.Open(path);
		// One root node per tag class: bitm and shad.
		Assert.Equal(2, main.itemsTreeView.Nodes.Count);
		Assert.Equal("[bitm] Bitmap", main.itemsTreeView.Nodes[0].Text);
		Assert.Equal("shaders\\plain1", main.itemsTreeView.Nodes[1].Nodes[0].Text);
		Assert.Equal("Primary Magic: 0x00001000", Ui.Text(main, "primarymagicLinkLabel"));
		Assert.Equal("Secondary Magic: 0x80060000", Ui.Text(main, "secondarymagicLinkLabel"));
		Assert.Equal("Signature: 0xCAFEBABE", Ui.Text(main, "sigLinkLabel"));
		Assert.NotNull(main.sharedmap);
		Assert.NotNull(main.mainmenumap);
		Ui.Close(main);
	}

	[Fact]
	public void OpenRefusesAFileThatIsNotAMap()
	{
		string path = Path.Combine(TestMap.Dir(), "junk.map");
		File.WriteAllBytes(path, new byte[0x900]);
		MainForm main = Ui.Open(path);
		Assert.Contains("not a valid", (string)Ui.Messages[0]);
		Assert.False(main.halo2map.Opened);
		Assert.Equal("No Map Loaded", main.itemsTreeView.Nodes[0].Text);
		Ui.Close(main);
		// A companion missing from the folder closes the map and the companions opened before it.
		path = Write(Build());
		// Removing mainmenu.map makes the open fail after shared.map was opened, so sharedmap
		// being null shows that one was closed again.
		File.Delete(Path.Combine(Path.GetDirectoryName(path), "mainmenu.map"));
		main = Ui.Open(path);
		Assert.Contains("mainmenu.map", (string)Ui.Messages[0]);
		Assert.False(main.halo2map.Opened);
		Assert.Null(main.sharedmap);
		Assert.Equal("No Map Loaded", main.itemsTreeView.Nodes[0].Text);
		Ui.Close(main);
	}

	[Fact]
	public void SelectingShowsFieldsAndDependenciesAndTagCount()
	{
		TestMap map = Build();
		MainForm main = Ui.Open(Write(map));
		Ui.Select(main, "shaders\\plain2");
		Assert.Equal("shaders\\plain2", Ui.Text(main, "filenameTextBox"));
		Assert.Equal("0x" + TestMap.Ident(2).ToString("X8") + " (Data)", Ui.Text(main, "identTextBox"));
		Assert.Equal("0x00001030 (Offset)", Ui.Text(main, "metaTextBox"));
		ListView dependencies = (ListView)Ui.Field(main, "dependencyListView");
		Assert.Single(dependencies.Items);
		Assert.Equal("bitm", dependencies.Items[0].Text);
		Assert.Equal("ui\\logo", dependencies.Items[0].SubItems[1].Text);
		// Selecting a class node adds its item count to the node text.
		main.itemsTreeView.SelectedNode = main.itemsTreeView.Nodes[1];
		Assert.Equal("[shad] Shader (2 items)", main.itemsTreeView.Nodes[1].Text);
		Ui.Close(main);
	}

	[Fact]
	public void ExtractThenInjectMovesTheReflexivePointer()
	{
		TestMap map = Build();
		string path = Write(map);
		string meta = Path.Combine(Path.GetDirectoryName(path), "plain1.shad.meta");
		MainForm main = Ui.Open(path);
		Ui.Select(main, "shaders\\plain1");
		Ui.Files.Enqueue(meta);
		Ui.Click(main, "extractButton");
		// 32 bytes is the full meta size of a shad item.
		Assert.Equal(32, new FileInfo(meta).Length);
		Assert.True(File.Exists(meta + ".xml"));
		Ui.Select(main, "shaders\\plain2");
		Ui.Files.Enqueue(meta);
		Ui.Click(main, "injectButton");
		Assert.Equal("Meta injected\n\nReflexives fixed.", Ui.Messages[0]);
		Ui.Close(main);
		byte[] file = File.ReadAllBytes(path);
		// The meta came from plain1 but its reflexive now points 16 bytes into plain2's own meta.
		Assert.Equal(map.Address(2) + 16, BitConverter.ToUInt32(file, (int)map.Offset(2) + 4));
	}

	[Fact]
	public void InjectThatFailsWritesNothing()
	{
		TestMap map = Build();
		string path = Write(map);
		string meta = Path.Combine(Path.GetDirectoryName(path), "plain.shad.meta");
		MainForm main = Ui.Open(path);
		// Meta longer than the entry is refused before it runs into the next one.
		File.WriteAllBytes(meta, new byte[48]);
		FileStream metaStream = new FileStream(meta, FileMode.Open, FileAccess.Read);
		Assert.False(main.halo2map.Index.Item(1).InjectMeta(main.halo2map.stream, metaStream, main.halo2map.SecondaryMagic));
		metaStream.Close();
		// A map that cannot be written is reported once, not as injected too.
		File.WriteAllBytes(meta, new byte[32]);
		FileStream writable = main.halo2map.stream;
		// A read-only stream makes the write fail; the writable one is put back before closing.
		main.halo2map.stream = new FileStream(path, FileMode.Open, FileAccess.Read, FileShare.ReadWrite);
		Ui.Select(main, "shaders\\plain1");
		Ui.Files.Enqueue(meta);
		Ui.Click(main, "injectButton");
		// Exactly one message: the failure, with no success message after it.
		Assert.Equal(new object[] { "Failed injecting meta! Inject to something bigger" }, Ui.Messages.ToArray());
		main.halo2map.stream.Close();
		main.halo2map.stream = writable;
		Ui.Close(main);
		Assert.Equal(File.ReadAllBytes(Write(map)), File.ReadAllBytes(path));
	}

	[Fact]
	public void SaveWritesTheIndexEntry()
	{
		TestMap map = Build();
		string path = Write(map);
		MainForm main = Ui.Open(path);
		Ui.Select(main, "shaders\\plain1");
		((ComboBox)Ui.Field(main, "tagsComboBox")).SelectedItem = "bitm";
		Ui.Click(main, "saveButton");
		Ui.Close(main);
		main = Ui.Open(path);
		Assert.Equal("mtib", main.halo2map.Index.Item(1).Tag);
		Ui.Close(main);
	}

	[Fact]
	public void SignWritesTheXorOfTheFile()
	{
		string path = Write(Build());
		MainForm main = Ui.Open(path);
		Ui.Click(main, "signMenuItem");
		Ui.Close(main);
		byte[] file = File.ReadAllBytes(path);
		uint sum = 0;
		// XOR of every 4-byte word from 0x800 to the end; the non-zero check keeps an all-zero
		// result from passing trivially.
		for (int i = 0x800; i < file.Length; i += 4)
			sum ^= BitConverter.ToUInt32(file, i);
		Assert.NotEqual(0u, sum);
		Assert.Equal(sum, BitConverter.ToUInt32(file, 0x2D0));
	}

	[Fact]
	public void CloseAndCountTags()
	{
		MainForm main = Ui.Open(Write(Build()));
		Ui.Click(main, "counttagsMenuItem");
		Assert.Equal("[bitm] Bitmap (1 items)", main.itemsTreeView.Nodes[0].Text);
		Ui.Click(main, "closeMenuItem");
		Assert.False(main.halo2map.Opened);
		Assert.Equal("No Map Loaded", main.itemsTreeView.Nodes[0].Text);
		Assert.Null(main.sharedmap);
		Ui.Close(main);
		// File > Open closes the map once agreed, also when its dialog is then cancelled.
		main = Ui.Open(Write(Build()));
		Ui.Click(main, "openMenuItem");
		// The prompt appears; the map ends up closed even though the open dialog that follows is
		// cancelled.
		Assert.Equal("File opened, do you want to close it?", Ui.Messages[0]);
		Assert.False(main.halo2map.Opened);
		Assert.Equal("No Map Loaded", main.itemsTreeView.Nodes[0].Text);
		Ui.Close(main);
	}

	[Fact]
	public void EncryptomaticSignatureWithoutItsLibraryPointsToSign()
	{
		MainForm main = Ui.Open(Write(Build()));
		Ui.Click(main, "sigMenuItem");
		Assert.StartsWith("FabLib.dll is not found", (string)Ui.Messages[0]);
		Ui.Close(main);
	}

	[Fact]
	public void Calculator()
	{
		MainForm main = Ui.Open(Write(Build()));
		TextBox val1 = (TextBox)Ui.Field(main, "val1TextBox");
		TextBox val2 = (TextBox)Ui.Field(main, "val2TextBox");
		val1.Text = "1";
		val2.Text = "2";
		Ui.Click(main, "addButton");
		Assert.Equal("00000003", Ui.Text(main, "resultTextBox"));
		Ui.Click(main, "subtractButton");
		// 1 - 2 wraps to 0xFFFFFFFF in 32 bits.
		Assert.Equal("FFFFFFFF", Ui.Text(main, "resultTextBox"));
		((ComboBox)Ui.Field(main, "insert1ComboBox")).SelectedIndex = 1;
		Assert.Equal("80060000", val1.Text);
		((ComboBox)Ui.Field(main, "format1ComboBox")).SelectedIndex = 2;
		// Index 2 reverses the byte order: 80 06 00 00 becomes 00 00 06 80.
		Assert.Equal("00000680", val1.Text);
		val2.Text = "bitm";
		((ComboBox)Ui.Field(main, "format2ComboBox")).SelectedIndex = 0;
		// Index 0 turns the text into the hex of its ASCII bytes: b i t m is 62 69 74 6D.
		Assert.Equal("6269746D", val2.Text);
		Ui.Close(main);
	}

	[Fact]
	public void OffsetLookupNamesTheItem()
	{
		MainForm main = Ui.Open(Write(Build()));
		Lookup lookup = new Lookup(main);
		lookup.Show();
		// plain2's meta starts at 0x1030 and is 32 bytes long, so 0x1035 falls inside it; 0x800
		// lies before every item's meta.
		lookup.inputTextBox.Text = "1035";
		lookup.lookupButton_Click(null, null);
		Assert.Equal("shaders\\plain2", lookup.resultTextBox.Text);
		lookup.inputTextBox.Text = "800";
		lookup.lookupButton_Click(null, null);
		Assert.Equal("No match", lookup.resultTextBox.Text);
		lookup.Close();
		Ui.Close(main);
	}

	[Fact]
	public void RecentFilesKeepTheNewestFirst()
	{
		string first = Write(Build());
		string second = Write(Build());
		MainForm main = Ui.Open(first);
		Ui.Call(main, "OpenMap", second);
		Assert.Equal("File opened, do you want to close it?", Ui.Messages[0]);
		Assert.Equal(second, main.halo2map.stream.Name);
		RegistryKey recent = Registry.CurrentUser.OpenSubKey(@"Software\Beltero\Recent");
		// The newest path is stored under 1 and the older one under 2.
		Assert.Equal(second, recent.GetValue("1"));
		Assert.Equal(first, recent.GetValue("2"));
		MenuItem menu = (MenuItem)Ui.Field(main, "openrecentMenuItem");
		Assert.Equal(second, menu.MenuItems[0].Text);
		Ui.Call(main, "OpenMap", first);
		// Reopening the first map moves it back to the front of the menu.
		Assert.Equal(first, menu.MenuItems[0].Text);
		Assert.Equal(second, menu.MenuItems[1].Text);
		Ui.Close(main);
	}

	[Fact]
	public void MapFiletypeRegistersTheOpenCommand()
	{
		MainForm main = Ui.Open(Write(Build()));
		main.Halo2MapFileType(true);
		Assert.Equal("halo2mapfile", Registry.ClassesRoot.OpenSubKey(".map").GetValue(""));
		string command = (string)Registry.ClassesRoot.OpenSubKey(@"halo2mapfile\shell\open\command").GetValue("");
		// The command ends with the quoted %1 placeholder for the file to open.
		Assert.EndsWith("\" \"%1\"", command);
		main.Halo2MapFileType(false);
		// Unregistering leaves .map with an empty default value rather than deleting the key.
		Assert.Equal("", Registry.ClassesRoot.OpenSubKey(".map").GetValue(""));
		Ui.Close(main);
	}

	[Fact]
	public void AboutShowsTheVersion()
	{
		MainForm main = Ui.Open(Write(Build()));
		Ui.Click(main, "aboutMenuItem");
		About about = null;
		foreach (Form form in Application.OpenForms)
			if (form is About)
				about = (About)form;
		Assert.StartsWith("Beltero version: " + MainForm.Version, about.aboutLabel.Text);
		about.Close();
		Ui.Close(main);
	}
}
