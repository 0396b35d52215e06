/*
 * Tests the Swap, Find Item, Lookup Item and Recursive Extraction dialogs against the six-item map
 * that Write builds. After the click that opens a dialog, Opened finds it among the application's
 * open forms by its exact type. Choose then sets its tag class and item. Each test checks what the
 * main form shows afterwards or what was written to the map file, so results from one dialog are
 * read through the main form or the file.
 */
using System;
using System.Collections;
using System.IO;
using System.Windows.Forms;
using Example;
using Xunit;

/// <summary>
/// Swap, Find Item, Lookup Item and Recursive Extraction, each opened from the main form.
/// </summary>
public class FormsTests
{
	/// <summary>
	/// crate refers to b, b to a, a to crate and to both hello dialogues: a chain with a cycle.
	/// box and the dialogues refer to nothing.
	/// </summary>
	static string Write(TestMap map)
	{
		// tags, names and refs are parallel arrays; the numbers in refs are indices into these
		// same arrays.
		string[] tags = { "hlmt", "shad", "shad", "hlmt", "udlg", "udlg" };
		string[] names = { "objects\\crate", "shaders\\a", "shaders\\b", "objects\\box", "sound\\hello", "sound\\vo\\hello" };
		int[][] refs = { new int[] { 2 }, new int[] { 0, 4, 5 }, new int[] { 1 }, new int[0], new int[0], new int[0] };
		for (int i = 0; i < tags.Length; i++)
		{
			// 24 bytes hold up to three 8-byte references, as many as shaders\a needs.
			byte[] meta = new byte[24];
			for (int j = 0; j < refs[i].Length; j++)
				TestMap.PutTag(meta, j * 8, tags[refs[i][j]], TestMap.Ident(refs[i][j]));
			map.Add(tags[i], names[i], meta);
		}
		return map.Write(TestMap.Dir(), "test.map");
	}

	/// <summary>
	/// Matches the exact type, so a subclass of it is not found; returns null when no such form is
	/// open.
	/// </summary>
	static Form Opened(Type type)
	{
		foreach (Form form in Application.OpenForms)
			if (form.GetType() == type)
				return form;
		return null;
	}

	/// <summary>
	/// Chooses a tag class and an item in a form's two lists.
	/// </summary>
	static void Choose(Form form, string tag, string item)
	{
		// Tag entries carry text after the bracketed class, so they are matched by prefix; if
		// several match the last one is kept, and if none does the selection stays as it was.
		ComboBox tags = (ComboBox)Ui.Field(form, "tagsComboBox");
		foreach (string text in tags.Items)
			if (text.StartsWith("[" + tag + "]"))
				tags.SelectedItem = text;
		((ComboBox)Ui.Field(form, "itemsComboBox")).SelectedItem = item;
	}

	[Fact]
	public void SwapWithExchangeWritesBothEntries()
	{
		TestMap map = new TestMap();
		string path = Write(map);
		MainForm main = Ui.Open(path);
		Ui.Select(main, "objects\\box");
		Ui.Click(main, "swapButton");
		Form swap = Opened(typeof(SwapForm));
		// The dialog opens with the item selected in the main form already chosen.
		Assert.Equal("objects\\box", Ui.Text(swap, "itemsComboBox"));
		Choose(swap, "shad", "shaders\\a");
		((CheckBox)Ui.Field(swap, "exchangeCheckBox")).Checked = true;
		Ui.Click(swap, "okButton");
		Ui.Close(main);
		main = Ui.Open(path);
		// Tags read back reversed; with exchange on, box takes the shader's tag and meta address
		// and the shader takes box's.
		Assert.Equal("dahs", main.halo2map.Index.Item(3).Tag);
		Assert.Equal(map.Address(1), main.halo2map.Index.Item(3).MetaOffset);
		Assert.Equal("tmlh", main.halo2map.Index.Item(1).Tag);
		Assert.Equal(map.Address(3), main.halo2map.Index.Item(1).MetaOffset);
		Ui.Close(main);
	}

	[Fact]
	public void ChangeAndNullADependency()
	{
		TestMap map = new TestMap();
		string path = Write(map);
		MainForm main = Ui.Open(path);
		Ui.Select(main, "shaders\\b");
		ListView dependencies = (ListView)Ui.Field(main, "dependencyListView");
		// shaders\b's only reference is to shaders\a.
		dependencies.Items[0].Selected = true;
		Ui.Click(main, "changeMenuItem");
		Choose(Opened(typeof(SwapForm)), "hlmt", "objects\\box");
		Ui.Click(Opened(typeof(SwapForm)), "okButton");
		Assert.Equal("hlmt", dependencies.Items[0].Text);
		Assert.Equal("objects\\box", dependencies.Items[0].SubItems[1].Text);
		dependencies.Items[0].Selected = true;
		Ui.Click(main, "changeMenuItem");
		((CheckBox)Ui.Field(Opened(typeof(SwapForm)), "nullCheckBox")).Checked = true;
		Ui.Click(Opened(typeof(SwapForm)), "okButton");
		Ui.Close(main);
		byte[] file = File.ReadAllBytes(path);
		// The tag class is kept as the reference is nulled: its ident becomes 0xFFFFFFFF while the
		// first 4 bytes still read the reversed hlmt.
		Assert.Equal("tmlh", System.Text.Encoding.ASCII.GetString(file, (int)map.Offset(2), 4));
		Assert.Equal(0xFFFFFFFF, BitConverter.ToUInt32(file, (int)map.Offset(2) + 4));
	}

	[Fact]
	public void FindSelectsTheItem()
	{
		MainForm main = Ui.Open(Write(new TestMap()));
		Ui.Click(main, "findMI");
		Form find = Opened(typeof(FindForm));
		ComboBox type = (ComboBox)Ui.Field(find, "typeComboBox");
		TextBox value = (TextBox)Ui.Field(find, "valueTextBox");
		// Ident 2 belongs to shaders\b, given in hex with the 0x prefix.
		value.Text = "0x" + TestMap.Ident(2).ToString("X8");
		Ui.Click(find, "findButton");
		Assert.Equal("shaders\\b", main.itemsTreeView.SelectedNode.Text);
		// As the next assertion shows, index 4 searches by item name.
		type.SelectedIndex = 4;
		value.Text = "objects\\box";
		Ui.Click(find, "findButton");
		Assert.Equal("objects\\box", main.itemsTreeView.SelectedNode.Text);
		type.SelectedIndex = 2;
		value.Text = "12345";
		Ui.Click(find, "findButton");
		value.Text = "zz";
		Ui.Click(find, "findButton");
		// The two finds after that give these two messages, in this order.
		Assert.Equal(new string[] { "Not found", "Enter a hex value" }, Ui.Messages.ToArray(typeof(string)));
		find.Close();
		Ui.Close(main);
	}

	[Fact]
	public void LookupShowsTheChosenItem()
	{
		MainForm main = Ui.Open(Write(new TestMap()));
		Ui.Select(main, "shaders\\a");
		Ui.Click(main, "lookupitemMenuItem");
		Form lookup = Opened(typeof(LookupitemForm));
		Assert.Equal(Ui.Text(main, "identTextBox"), Ui.Text(lookup, "identTextBox"));
		Choose(lookup, "hlmt", "objects\\box");
		// Both forms now show the same item, so each text box must match its twin.
		Ui.Select(main, "objects\\box");
		string[] boxes = { "identTextBox", "offsetTextBox", "valueTextBox", "metaTextBox", "sizeTextBox" };
		foreach (string box in boxes)
			Assert.Equal(Ui.Text(main, box), Ui.Text(lookup, box));
		lookup.Close();
		Ui.Close(main);
	}

	[Fact]
	public void RecursiveExtractionWritesEachReferencedItemOnce()
	{
		MainForm main = Ui.Open(Write(new TestMap()));
		Ui.Select(main, "shaders\\b");
		Ui.Click(main, "recursiveMenuItem");
		Form recursive = Opened(typeof(RecursiveForm));
		Ui.Folder = TestMap.Dir();
		Ui.Click(recursive, "extractButton");
		// The order is depth-first: a's first reference, crate, is followed before a's dialogues,
		// and crate's reference back to b is not written again.
		string[] files = { "shaders\\b.shad.meta", "shaders\\a.shad.meta", "objects\\crate.hlmt.meta", "sound\\hello.udlg.meta", "sound\\vo\\hello.udlg.meta" };
		Assert.Equal(files, new ArrayList(((ListBox)Ui.Field(recursive, "filesListBox")).Items).ToArray(typeof(string)));
		// box is referenced by nothing, so only five meta files appear.
		Assert.Equal(5, Directory.GetFiles(Ui.Folder, "*.meta", SearchOption.AllDirectories).Length);
		recursive.Close();
		Ui.Close(main);
	}
}
