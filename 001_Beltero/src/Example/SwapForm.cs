using System.Windows.Forms;

namespace Example
{
	public enum SwapType { Item, Reflexive }

	// Smallest declaration that compiles; Swap is completed by its own issue.
	public class SwapForm : Form
	{
		public SwapType Type;
		public uint itemindex;

		public SwapForm(MainForm parent)
		{
		}

		public void LoadTags(ref TreeView tree, string tag, string filename)
		{
		}
	}
}
