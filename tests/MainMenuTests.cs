using System;
using System.IO;
using System.Text;
using System.Windows.Forms;
using Example;
using Xunit;

public class MainMenuTests
{
	const int List = 0x3DAC;
	const int Entry = 0xC64;

	/// <summary>
	/// A Main Menu map whose matg holds the map list reflexive at 0x3DAC with two entries; the
	/// first names a bitmap.
	/// </summary>
	static string Build(int teamoptions)
	{
		TestMap map = new TestMap();
		map.Type = 2;
		map.Name = "Main Menu";
		map.Add("bitm", "ui\\preview", new byte[16]);
		byte[] meta = new byte[List + 8 + 2 * Entry];
		int matg = map.Add("matg", "globals\\globals", meta);
		TestMap.Put(meta, List, 2);
		TestMap.Put(meta, List + 4, map.Address(matg) + List + 8);
		string[] names = new string[] { "Lockout", "Midship" };
		for (int i = 0; i < 2; i++)
		{
			int entry = List + 8 + i * Entry;
			TestMap.Put(meta, entry, (uint)(i + 1));
			TestMap.PutTag(meta, entry + 4, "bitm", i == 0 ? TestMap.Ident(0) : uint.MaxValue);
			Encoding.Unicode.GetBytes(names[i]).CopyTo(meta, entry + 0xC);
			TestMap.Put(meta, entry + 0xC54, (uint)teamoptions);
		}
		return map.Write(TestMap.Dir(), "mainmenu.map");
	}

	static Control Panel(MainForm main)
	{
		Ui.Select(main, "globals\\globals");
		return ((Control)Ui.Field(main, "mnuRecent")).Controls[0];
	}

	[Fact]
	public void PanelListsTheEntries()
	{
		MainForm main = Ui.Open(Build(0));
		ListBox names = (ListBox)Ui.Field(Panel(main), "namesLB");
		Assert.Equal(2, names.Items.Count);
		Assert.Equal("Lockout", names.Items[0].ToString());
		Assert.Equal("Midship", names.Items[1].ToString());
		Assert.Equal(0, Ui.Messages.Count);
		Ui.Close(main);
	}

	[Fact]
	public void EditedNameIsSavedToTheMap()
	{
		string path = Build(0);
		MainForm main = Ui.Open(path);
		Control panel = Panel(main);
		((ListBox)Ui.Field(panel, "namesLB")).SelectedIndex = 1;
		((TextBox)Ui.Field(panel, "name0TB")).Text = "Turf";
		Ui.Click(main, "saveButton");
		Ui.Close(main);
		main = Ui.Open(path);
		Assert.Equal("Turf", ((ListBox)Ui.Field(Panel(main), "namesLB")).Items[1].ToString());
		Ui.Close(main);
	}

	[Fact]
	public void LoadedValueThatClashesMovesOnByHundred()
	{
		MainForm main = Ui.Open(Build(0));
		Control panel = Panel(main);
		ListBox names = (ListBox)Ui.Field(panel, "namesLB");
		string xml = Path.Combine(TestMap.Dir(), "Lockout.xml");
		Ui.Files.Enqueue(xml);
		Ui.Call(panel, "saveMI_Click", null, null);
		names.SelectedIndex = 1;
		Ui.Files.Enqueue(xml);
		Ui.Call(panel, "readMI_Click", null, null);
		Assert.Equal("Lockout", names.Items[1].ToString());
		Assert.Equal("101", Ui.Text(panel, "valueTB"));
		Assert.Equal("101", Ui.Text(panel, "nextvalueTB"));
		Ui.Close(main);
	}

	[Fact]
	public void UnknownTeamOptionIsShownWithItsValue()
	{
		MainForm main = Ui.Open(Build(0x12345678));
		Assert.Equal("Unknown (12345678)", Ui.Text(Panel(main), "teamOptionsCB"));
		Ui.Close(main);
	}

	[Fact]
	public void EmptyValueIsIgnored()
	{
		MainForm main = Ui.Open(Build(0));
		Control panel = Panel(main);
		((TextBox)Ui.Field(panel, "valueTB")).Text = "";
		Halo2.MatgmmItem[] items = (Halo2.MatgmmItem[])Ui.Field(panel, "items");
		Assert.Equal(1, items[0].Value);
		Ui.Close(main);
	}
}
