using System.Windows.Forms;
using Beltero;

namespace Halo2
{
	/// <summary>
	/// A meta editor that the program loads for one map item and shows in a parent control.
	/// </summary>
	public interface IMeta
	{
		PluginOptions Load(Map map, MapIndexItem item, Control parent, ActionEventHandler handler);
		void Attach(bool visible);
		void Close();
		void Apply();
		void Revert();
	}

	/// <summary>
	/// What a plug-in tells the program after it loaded.
	/// </summary>
	public class PluginOptions
	{
		private bool editable = false;

		public PluginOptions()
		{
		}

		public PluginOptions(bool editable)
		{
			this.editable = editable;
		}
	}

	public delegate void ActionEventHandler(object sender, ActionEventArgs e);

	public enum MetaAction
	{
		Edited,
		Invalid
	}

	/// <summary>
	/// What a plug-in reports to the program: an edit, or a value it could not show.
	/// </summary>
	public class ActionEventArgs : System.EventArgs
	{
		private MetaAction action;
		private string message = "";

		public ActionEventArgs(MetaAction action)
		{
			this.action = action;
		}

		public ActionEventArgs(MetaAction action, string message)
		{
			this.action = action;
			this.message = message;
		}

		public MetaAction Action
		{
			get { return this.action; }
		}

		public string Message
		{
			get { return this.message; }
		}
	}
}
