using System.Windows.Forms;

namespace Example
{
	// Smallest declaration that compiles; Recursive Extraction is completed by its own issue.
	public class RecursiveForm : Form
	{
		public RecursiveForm(MainForm parent)
		{
		}

		public void Item(Beltero.MapIndexItem item, uint itemindex)
		{
		}
	}
}
