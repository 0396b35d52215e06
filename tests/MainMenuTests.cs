using System;
using System.Collections;
using System.IO;
using System.Reflection;
using System.Text;
using System.Windows.Forms;
using Example;
using Xunit;

/// <summary>
/// Tests the panel the main form shows for the matg item of a Main Menu map. Build writes a map
/// with one bitmap and two map-list entries. The tests select globals\globals to get that panel and
/// drive its private handlers. They check the listed names, saving an edited name, loading an entry
/// from XML, and injecting the bitmap an entry names. They also check how an unknown team option
/// and an empty value are shown.
/// </summary>
public class MainMenuTests
{
	/// <summary>
	/// List is the offset of the map-list reflexive in the matg meta; Entry is the byte size of one
	/// entry.
	/// </summary>
	const int List = 0x3DAC;
	const int Entry = 0xC64;
	/// <summary>
	/// Static, so it is cleared before the load whose actions are checked.
	/// </summary>
	static ArrayList actions = new ArrayList();

	static void Record(object sender, Halo2.ActionEventArgs e)
	{
		actions.Add(e.Action);
	}

	/// <summary>
	/// A Main Menu map whose matg holds the map list reflexive at 0x3DAC with two entries; the
	/// first names a bitmap.
	/// </summary>
	static string Build(int teamoptions)
	{
		TestMap map = new TestMap();
		map.Type = 2;
		map.Name = "mainmenu";
		// One 4x4 A8R8G8B8 bitmap: the reflexive at 0x44, its entry at 0x4C, its data after it.
		byte[] bitm = new byte[0x4C + 116 + 64];
		map.Add("bitm", "ui\\preview", bitm);
		TestMap.Put(bitm, 0x44, 1);
		TestMap.Put(bitm, 0x48, map.Address(0) + 0x4C);
		// Width and height as two 16-bit 4s at 0x04 and 0x06, the same fields AddBitm sets
		// separately.
		TestMap.Put(bitm, 0x4C + 0x04, 0x00040004);
		TestMap.Put(bitm, 0x4C + 0x0C, 11);
		TestMap.Put(bitm, 0x4C + 0x1C, map.Offset(0) + 0x4C + 116);
		TestMap.Put(bitm, 0x4C + 0x34, 64);
		// The reflexive's count and pointer take 8 bytes, then two entries of Entry bytes each.
		byte[] meta = new byte[List + 8 + 2 * Entry];
		int matg = map.Add("matg", "globals\\globals", meta);
		TestMap.Put(meta, List, 2);
		TestMap.Put(meta, List + 4, map.Address(matg) + List + 8);
		string[] names = new string[] { "Lockout", "Midship" };
		for (int i = 0; i < 2; i++)
		{
			int entry = List + 8 + i * Entry;
			// Entry values are 1 and 2; EmptyValueIsIgnored expects the 1 to stay.
			TestMap.Put(meta, entry, (uint)(i + 1));
			// The second entry's bitmap reference is null, with ident uint.MaxValue.
			TestMap.PutTag(meta, entry + 4, "bitm", i == 0 ? TestMap.Ident(0) : uint.MaxValue);
			// Names are UTF-16 text at 0xC in the entry.
			Encoding.Unicode.GetBytes(names[i]).CopyTo(meta, entry + 0xC);
			TestMap.Put(meta, entry + 0xC54, (uint)teamoptions);
		}
		return map.Write(TestMap.Dir(), "mainmenu.map");
	}

	static Control Panel(MainForm main)
	{
		Ui.Select(main, "globals\\globals");
		return ((Control)Ui.Field(main, "metaGroupBox")).Controls[0];
	}

	[Fact]
	public void PanelListsTheEntries()
	{
		MainForm main = Ui.Open(Build(0));
		ListBox names = (ListBox)Ui.Field(Panel(main), "namesLB");
		Assert.Equal(2, names.Items.Count);
		Assert.Equal("Lockout", names.Items[0].ToString());
		Assert.Equal("Midship", names.Items[1].ToString());
		Assert.Empty(Ui.Messages);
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
		FieldInfo onAction = panel.GetType().GetField("OnAction", BindingFlags.NonPublic | BindingFlags.Instance);
		// OnAction is private, so the recorder is combined into the existing delegate by
		// reflection.
		onAction.SetValue(panel, Delegate.Combine((Delegate)onAction.GetValue(panel), new Halo2.ActionEventHandler(Record)));
		actions.Clear();
		Ui.Files.Enqueue(xml);
		Ui.Call(panel, "loadMI_Click", null, null);
		Assert.True(actions.Contains(Halo2.MetaAction.Edited));
		Assert.Equal("Lockout", names.Items[1].ToString());
		// Lockout's saved value 1 clashes with the first entry's 1, so loading it into the second
		// entry gives 1 + 100 = 101.
		Assert.Equal("101", Ui.Text(panel, "valueTB"));
		Assert.Equal("101", Ui.Text(panel, "nextvalueTB"));
		Ui.Close(main);
	}

	[Fact]
	public void EntryLoadedFromXmlInjectsItsBitmap()
	{
		string path = Build(0);
		MainForm main = Ui.Open(path);
		Control panel = Panel(main);
		string dir = TestMap.Dir();
		Ui.Files.Enqueue(Path.Combine(dir, "pic.dds"));
		Ui.Call(panel, "bitmapExtract_Click", null, null);
		byte[] dds = File.ReadAllBytes(Path.Combine(dir, "pic.dds"));
		// The last byte of the DDS is the last byte of pixel 15's data.
		dds[dds.Length - 1] = 0x7F;
		File.WriteAllBytes(Path.Combine(dir, "pic.dds"), dds);
		Ui.Files.Enqueue(Path.Combine(dir, "Lockout.xml"));
		Ui.Call(panel, "saveMI_Click", null, null);
		string xml = File.ReadAllText(Path.Combine(dir, "Lockout.xml"));
		File.WriteAllText(Path.Combine(dir, "Lockout.xml"), xml.Replace("</map>", "<image>pic.dds</image></map>"), Encoding.Unicode);
		Ui.Files.Enqueue(Path.Combine(dir, "Lockout.xml"));
		Ui.Call(panel, "loadMI_Click", null, null);
		Assert.Equal("Map settings loaded from file.\nBitmap injected.", Ui.Messages[0]);
		// An entry without a bitmap injects into none, not into the one shown before it.
		((ListBox)Ui.Field(panel, "namesLB")).SelectedIndex = 1;
		Ui.Files.Enqueue(Path.Combine(dir, "Midship.xml"));
		Ui.Call(panel, "saveMI_Click", null, null);
		xml = File.ReadAllText(Path.Combine(dir, "Midship.xml"));
		File.WriteAllText(Path.Combine(dir, "Midship.xml"), xml.Replace("</map>", "<image>pic.dds</image></map>"), Encoding.Unicode);
		// If this file were wrongly injected into the first entry's bitmap, byte 63 would become
		// 0x11; the final check expects 0x7F.
		dds[dds.Length - 1] = 0x11;
		File.WriteAllBytes(Path.Combine(dir, "pic.dds"), dds);
		Ui.Files.Enqueue(Path.Combine(dir, "Midship.xml"));
		Ui.Call(panel, "loadMI_Click", null, null);
		Assert.Equal("Map settings loaded from file.\nBitmap not found.", Ui.Messages[1]);
		Ui.Close(main);
		byte[] file = File.ReadAllBytes(path);
		// Item 0's meta starts at MetaStart, so this is the last byte of its 64 data bytes.
		Assert.Equal(0x7F, file[TestMap.MetaStart + 0x4C + 116 + 63]);
	}

	[Fact]
	public void UnknownTeamOptionIsShownWithItsValue()
	{
		MainForm main = Ui.Open(Build(0x12345678));
		// An unrecognised team option is shown with its value in hex.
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
