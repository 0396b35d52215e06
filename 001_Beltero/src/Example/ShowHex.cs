using System.Drawing;
using System.Windows.Forms;

namespace Example
{
	// Smallest declaration that compiles; View Hex is completed by its own issue.
	public class ShowHex : Form
	{
		public Color guessedReflexiveCountClr, guessedReflexiveOffsetClr, reflexiveCountClr, reflexiveOffsetClr,
			guessedIdentClr, identClr, int16Clr, int32Clr, guessedOffsetClr, offsetClr,
			guessedPureOffsetClr, pureOffsetClr, guessedTagClr, tagClr, errorClr;

		public ShowHex(Beltero.MapIndexItem item, Beltero.Map map, MainForm parent)
		{
		}

		public void Go()
		{
		}
	}
}
