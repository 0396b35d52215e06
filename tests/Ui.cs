using System;
using System.Collections;
using System.IO;
using System.Reflection;
using System.Windows.Forms;
using Example;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Drives the program as a user would: a timer on the UI thread answers each message box with
/// its first button (Yes or OK) and keeps its text, types the next path of Files into a file
/// dialog and accepts it, and chooses Folder in a folder dialog.
/// </summary>
public class Ui
{
	public static ArrayList Messages = new ArrayList();
	public static Queue Files = new Queue();
	public static string Folder = null;
	static Timer timer = null;
	const BindingFlags All = BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.Static;

	public static void Start()
	{
		Messages.Clear();
		Files.Clear();
		Folder = null;
		// A new timer each time, on the thread that runs this test's windows.
		if (timer != null)
			timer.Dispose();
		timer = new Timer();
		timer.Interval = 50;
		timer.Tick += new EventHandler(Tick);
		timer.Start();
	}

	static void Tick(object sender, EventArgs e)
	{
		Form[] forms = new Form[Application.OpenForms.Count];
		for (int i = 0; i < forms.Length; i++)
			forms[i] = Application.OpenForms[i];
		foreach (Form form in forms)
		{
			if (form.GetType().Name == "MessageBoxForm" && form.Visible)
			{
				Messages.Add((string)Field(form, "msgbox_text"));
				((Button[])Field(form, "buttons"))[0].PerformClick();
			}
			else if (form.GetType().Name == "DialogForm" && form.Visible)
			{
				object owner = Field(form, "owner");
				if (owner is FileDialog && Files.Count > 0)
				{
					((ComboBox)Field(owner, "fileNameComboBox")).Text = (string)Files.Dequeue();
					((Button)Field(owner, "openSaveButton")).PerformClick();
				}
				else if (owner is FolderBrowserDialog && Folder != null)
				{
					((FolderBrowserDialog)owner).SelectedPath = Folder;
					((Button)Field(owner, "okButton")).PerformClick();
				}
				else
				{
					form.Close();
				}
			}
		}
	}

	public static object Field(object o, string name)
	{
		Type t = o.GetType();
		while (t.GetField(name, All) == null)
			t = t.BaseType;
		return t.GetField(name, All).GetValue(o);
	}

	public static object Call(object o, string name, params object[] args)
	{
		try
		{
			return o.GetType().GetMethod(name, All).Invoke(o, args);
		}
		catch (TargetInvocationException e)
		{
			throw e.InnerException;
		}
	}

	/// <summary>
	/// Clicks a button or a menu item of the form, found by its field name.
	/// </summary>
	public static void Click(object o, string name)
	{
		object control = Field(o, name);
		if (control is MenuItem)
			((MenuItem)control).PerformClick();
		else
			((Button)control).PerformClick();
		Application.DoEvents();
	}

	public static MainForm Open(string map)
	{
		Start();
		MainForm main = new MainForm();
		main.Show();
		Application.DoEvents();
		Call(main, "OpenMap", map);
		return main;
	}

	/// <summary>
	/// File > Close, which writes what the map's stream holds, then the window.
	/// </summary>
	public static void Close(MainForm main)
	{
		Click(main, "closeMenuItem");
		main.Close();
	}

	/// <summary>
	/// Selects the item node with the given name, as a click in the tree does.
	/// </summary>
	public static void Select(MainForm main, string name)
	{
		foreach (TreeNode tag in main.itemsTreeView.Nodes)
			foreach (TreeNode item in tag.Nodes)
				if (item.Text == name)
					main.itemsTreeView.SelectedNode = item;
		Application.DoEvents();
	}

	public static string Text(object o, string name)
	{
		return ((Control)Field(o, name)).Text;
	}
}
