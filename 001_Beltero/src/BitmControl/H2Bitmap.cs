using System.IO;
using System.Windows.Forms;

namespace BitmControl
{
	// Smallest declaration that compiles; the bitmap view is completed by its own issue.
	public class H2Bitmap : UserControl
	{
		public System.Drawing.Bitmap b;

		public void Read(FileStream map, int metaoffset, uint secmagic, string filename, FileStream shared, FileStream mainmenu, FileStream spshared)
		{
		}

		public void ShowPreview(int index)
		{
		}

		public void ExtractDDS(ref BinaryWriter bw, int index)
		{
		}

		public string InjectDDS(BinaryReader br, int index)
		{
			return "";
		}
	}
}
