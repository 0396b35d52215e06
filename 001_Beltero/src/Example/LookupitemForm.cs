using System.Windows.Forms;

namespace Example
{
	// Smallest declaration that compiles; Lookup Item is completed by its own issue.
	public class LookupitemForm : Form
	{
		public LookupitemForm(MainForm parent)
		{
		}

		public void LoadTags(ref TreeView tree)
		{
		}

		public void Item(Beltero.MapIndexItem item)
		{
		}
	}
}
