/*
 * Reads one index tag record as three four-byte class names, each built one byte per char. A read
 * failure leaves the remaining entries null, and no exception escapes Read.
 */
using System.IO;

namespace Beltero
{
	public class MapIndexTag
	{
		private const uint tagcount = 3;
		private string[] tagclass;

		public MapIndexTag()
		{
			this.tagclass = new string[tagcount];
		}

		public void Read(ref BinaryReader br)
		{
			try
			{
				for (uint i = 0; i < tagcount; ++i)
				{
					this.tagclass[i] = MapIndexTag.ReadTag(ref br);
				}
			}
			catch
			{
			}
		}

		public static string ReadTag(ref BinaryReader br)
		{
			string result = "";
			result += (char)br.ReadByte();
			result += (char)br.ReadByte();
			result += (char)br.ReadByte();
			result += (char)br.ReadByte();
			return result;
		}
	}
}
