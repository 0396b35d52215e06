using System.Windows.Forms;

namespace Example
{
	public enum FindType { Ident, Value, Offset, MetaOffset, Filename }

	// Smallest declaration that compiles; Find Item is completed by its own issue.
	public class FindForm : Form
	{
		public FindForm(MainForm parent)
		{
		}
	}
}
