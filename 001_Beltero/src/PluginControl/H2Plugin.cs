using System.IO;
using System.Windows.Forms;

namespace PluginControl
{
	// Smallest declaration that compiles; the tag values panel is completed by its own issue.
	public class H2Plugin : UserControl
	{
		public class TAG_VALUE
		{
			public object data;
		}

		public class TAG_STRUCT
		{
			public TAG_VALUE Value(string name)
			{
				return null;
			}
		}

		public void LoadPlugin(FileStream map, int secmagic, int metaoffset, string tag)
		{
		}

		public void ReadTagForPlugin()
		{
		}

		public void LoadPluginUI()
		{
		}

		public TAG_STRUCT Structs(string name)
		{
			return null;
		}
	}
}
