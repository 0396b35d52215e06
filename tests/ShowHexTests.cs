using System;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using Microsoft.Win32;
using Example;
using Xunit;

public class ShowHexTests
{
	static ShowHex ViewHex(MainForm main)
	{
		Ui.Click(main, "viewhexMenuItem");
		foreach (Form form in Application.OpenForms)
			if (form is ShowHex)
				return (ShowHex)form;
		return null;
	}

	/// <summary>
	/// Checks the colour of the view's word'th four-byte word.
	/// </summary>
	static void Colored(Color expected, ShowHex view, int word)
	{
		RichTextBox hex = (RichTextBox)Ui.Field(view, "hexRichTextBox");
		hex.Select(hex.GetFirstCharIndexFromLine(word / 4) + 10 + word % 4 * 12, 11);
		Assert.Equal(expected.ToArgb(), hex.SelectionColor.ToArgb());
	}

	[Fact]
	public void ViewHexColoursReflexiveAndDependency()
	{
		MainForm main = Ui.Open(MainFormTests.Build().Write(TestMap.Dir(), "test.map"));
		Ui.Select(main, "shaders\\plain1");
		ShowHex view = ViewHex(main);
		Assert.Equal("View Hex: shaders\\plain1", view.Text);
		Colored(view.reflexiveCountClr, view, 0);
		Colored(view.reflexiveOffsetClr, view, 1);
		Colored(view.tagClr, view, 2);
		Colored(view.identClr, view, 3);
		view.Close();
		Ui.Close(main);
	}

	[Fact]
	public void SetColorsIsDrawnAndKept()
	{
		MainForm main = Ui.Open(MainFormTests.Build().Write(TestMap.Dir(), "test.map"));
		Ui.Select(main, "shaders\\plain1");
		ShowHex view = ViewHex(main);
		Ui.Click(view, "colorsButton");
		SetColors setcolors = null;
		foreach (Form form in Application.OpenForms)
			if (form is SetColors)
				setcolors = (SetColors)form;
		// As the colour picker does for the Tag link.
		Color chosen = Color.FromArgb(255, 1, 2, 3);
		view.tagClr = chosen;
		setcolors.Close();
		Colored(chosen, view, 2);
		view.Close();
		view = ViewHex(main);
		Colored(chosen, view, 2);
		view.Close();
		Registry.CurrentUser.DeleteSubKeyTree(@"Software\Beltero\Colors");
		Ui.Close(main);
	}

	[Fact]
	public void ViewHexWithNoItemSelected()
	{
		MainForm main = Ui.Open(MainFormTests.Build().Write(TestMap.Dir(), "test.map"));
		main.itemsTreeView.SelectedNode = null;
		Assert.Null(ViewHex(main));
		Assert.Equal("Please select an item to view it's meta", Ui.Messages[0]);
		Ui.Close(main);
	}

	[Fact]
	public void BytesPastTheFileEndAreErrors()
	{
		TestMap map = MainFormTests.Build();
		string path = map.Write(TestMap.Dir(), "test.map");
		byte[] file = File.ReadAllBytes(path);
		// The shad record's size, past the file's end.
		TestMap.Put(file, 0x800 + 32 + 2 * 12 + 16 + 12, (uint)(file.Length - map.Offset(1) + 8));
		File.WriteAllBytes(path, file);
		MainForm main = Ui.Open(path);
		// Selecting this item would hang MainForm's dependency scan at the file's end, so the
		// view is opened as MainForm opens it.
		ShowHex view = new ShowHex(main.halo2map.Index.Item(1), main.halo2map, main);
		view.Show();
		view.Go();
		int words = (file.Length - (int)map.Offset(1)) / 4;
		// The last word the file holds, "2\0\0\0" of the names.
		Colored(view.int16Clr, view, words - 1);
		Colored(view.errorClr, view, words);
		Colored(view.errorClr, view, words + 1);
		view.Close();
		Ui.Close(main);
	}
}
