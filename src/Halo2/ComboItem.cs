/*
 * Pairs an integer value with display text; ToString returns only the text, so a list control
 * shows the text while Value carries the number.
 */
namespace Halo2
{
	public class ComboItem
	{
		int _value = 0;
		string _text = "";

		public ComboItem()
		{
		}

		public ComboItem(int value, string text)
		{
			_value = value;
			_text = text;
		}

		// Helpers

		public override string ToString()
		{
			return _text;
		}

		// Accessors

		public int Value
		{
			get { return _value; }
			set { _value = value; }
		}

		public string Text
		{
			get { return _text; }
			set { _text = value; }
		}
	}
}
