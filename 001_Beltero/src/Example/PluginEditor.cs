using System.Windows.Forms;

namespace Example
{
	// Smallest declaration that compiles; the Plugin Editor is completed by its own issue.
	public class PluginEditor : Form
	{
	}
}
