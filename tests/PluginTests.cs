/*
 * Drives the main form through Ui against a map built by TestMap and checks what the tag values
 * panel, colour preview and plug-in editor show. Each test first writes or deletes plug-in XML
 * under H2Plugin.Folder, then opens a map holding one item of the tested tag plus an "scnr" item.
 * It selects items by path, reads the panel back as one string through Shown, and closes the form
 * at the end.
 */
using System;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using Example;
using PluginControl;
using Xunit;

/// <summary>
/// The tag values panel reads Plugins beside Example.exe, where the tests write their plug-in
/// files.
/// </summary>
public class PluginTests
{
	static string Plugin(string tag)
	{
		// The folder is created on every call, so a test can write its file before any plug-in
		// exists.
		Directory.CreateDirectory(H2Plugin.Folder);
		return Path.Combine(H2Plugin.Folder, tag + ".xml");
	}

	static MainForm Open(string tag, byte[] meta)
	{
		TestMap map = new TestMap();
		map.Add(tag, "items\\one", meta);
		// An "scnr" item with 16 zero bytes, which the second test uses as the item without a
		// plug-in.
		map.Add("scnr", "items\\none", new byte[16]);
		return Ui.Open(map.Write(TestMap.Dir(), "test.map"));
	}

	/// <summary>
	/// The texts of the panel's controls in order: struct, then name and value of each value.
	/// </summary>
	static string Shown(Control control)
	{
		string text = "";
		// Depth-first: each control adds "|" and its text before its children's texts. A control
		// with no children adds nothing, so an empty panel gives "".
		foreach (Control child in control.Controls)
			text += "|" + child.Text + Shown(child);
		return text;
	}

	/// <summary>
	/// Matches the exact type and returns the first open form of it, or null if none is open.
	/// </summary>
	static Form Find(Type type)
	{
		foreach (Form form in Application.OpenForms)
			if (form.GetType() == type)
				return form;
		return null;
	}

	static void Edit(Form editor, string name, string offset)
	{
		((TextBox)Ui.Field(editor, "nameTextBox")).Text = name;
		((TextBox)Ui.Field(editor, "offsetTextBox")).Text = offset;
	}

	[Fact]
	public void SelectingShowsTheValuesGroupedByStruct()
	{
		// Offsets are hex: "A" is byte 10, where Flags reads 200 below.
		File.WriteAllText(Plugin("vehi"), "<plugin><struct name=\"Main\"><value name=\"Seats\" type=\"int16\" offset=\"2\"/>"
			+ "<value name=\"Mass\" type=\"int32\" offset=\"4\"/></struct>"
			+ "<struct name=\"Extra\"><value name=\"Flags\" type=\"byte\" offset=\"A\"/></struct></plugin>");
		byte[] meta = new byte[16];
		// FE FF read little-endian as int16 gives -2, the Seats value expected below.
		meta[2] = 0xFE;
		meta[3] = 0xFF;
		TestMap.Put(meta, 4, 70000);
		meta[10] = 200;
		MainForm main = Open("vehi", meta);
		Ui.Select(main, "items\\one");
		Assert.Equal("|Main|Seats|-2|Mass|70000|Extra|Flags|200", Shown((Control)Ui.Field(main, "currentH2Plugin")));
		Ui.Close(main);
	}

	[Fact]
	public void AnItemWithoutPluginLeavesThePanelEmpty()
	{
		File.WriteAllText(Plugin("bipd"), "<plugin><struct name=\"Main\"><value name=\"Seats\" type=\"int16\" offset=\"2\"/></struct></plugin>");
		// The "scnr" plug-in is deleted so the second selection finds none. It must clear the old
		// values and add no message.
		File.Delete(Plugin("scnr"));
		MainForm main = Open("bipd", new byte[16]);
		Ui.Select(main, "items\\one");
		Ui.Select(main, "items\\none");
		Assert.Equal("", Shown((Control)Ui.Field(main, "currentH2Plugin")));
		Assert.Empty(Ui.Messages);
		Ui.Close(main);
	}

	[Fact]
	public void ColorPreviewShowsTheShippedLightValues()
	{
		// Uses the shipped "ligh" plug-in, which this test never writes, taking offsets from its
		// first struct.
		H2Plugin.TAG_STRUCT light = (H2Plugin.TAG_STRUCT)H2Plugin.ReadPlugin(Plugin("ligh"))[0];
		byte[] meta = new byte[64];
		BitConverter.GetBytes(1f).CopyTo(meta, light.Value("Light Intensity Red").offset);
		BitConverter.GetBytes(0.5f).CopyTo(meta, light.Value("Light Intensity Green").offset);
		MainForm main = Open("ligh", meta);
		Ui.Select(main, "items\\one");
		Ui.Click(main, "colorpreviewMenuItem");
		Form preview = Find(typeof(ShowColor));
		// Red 1 gives 255, green 0.5 gives 127 (127.5 cut down) and blue 0 gives 0.
		Assert.Equal(Color.FromArgb(255, 127, 0).ToArgb(), ((Label)Ui.Field(preview, "previewLabel")).BackColor.ToArgb());
		// Floats handed in while hex is checked are still read as floats.
		((RadioButton)Ui.Field(preview, "hexRadioButton")).Checked = true;
		((ShowColor)preview).Preview(0f, 0.5f, 1f);
		Assert.Equal(Color.FromArgb(0, 127, 255).ToArgb(), ((Label)Ui.Field(preview, "previewLabel")).BackColor.ToArgb());
		preview.Close();
		Ui.Close(main);
	}

	[Fact]
	public void APluginSavedByTheEditorIsShown()
	{
		File.Delete(Plugin("eqip"));
		byte[] meta = new byte[16];
		// 2.5f at 0xC is what the value saved with offset "C" must read.
		BitConverter.GetBytes(2.5f).CopyTo(meta, 0xC);
		MainForm main = Open("eqip", meta);
		Ui.Click(main, "plugineditorMenuItem");
		Form editor = Find(typeof(PluginEditor));
		ListView values = (ListView)Ui.Field(editor, "valuesListView");
		Ui.Click(editor, "addButton");
		Edit(editor, "Speed", "C");
		Ui.Click(editor, "addButton");
		Edit(editor, "Junk", "0");
		// Selecting fills the boxes without writing them back into the value.
		values.Items[0].Selected = true;
		values.Items[1].Selected = true;
		Ui.Click(editor, "removeButton");
		// Supplies the file name that the save step takes, so the editor writes the plug-in the
		// panel then loads.
		Ui.Files.Enqueue(Plugin("eqip"));
		Ui.Click(editor, "saveButton");
		editor.Close();
		Ui.Select(main, "items\\one");
		// Only Speed is left after the remove, and it is shown under the struct "Main".
		Assert.Equal("|Main|Speed|2.5", Shown((Control)Ui.Field(main, "currentH2Plugin")));
		Ui.Close(main);
	}
}
