using System.IO;
using Beltero;

namespace Halo2
{
	/// <summary>
	/// An 8-byte tag reference in meta: the class (reversed chars), then the ident. It is written
	/// back at the place it was read from.
	/// </summary>
	public class MetaDependency
	{
		// The map whose index the references name; the plug-in sets it when it loads.
		public static Map map = null;

		private string tagclass;
		private int ident;
		private long offset;

		public MetaDependency(ref BinaryReader br)
		{
			offset = br.BaseStream.Position;
			tagclass = MapIndexTag.ReadTag(ref br);
			ident = br.ReadInt32();
		}

		public void Write(ref BinaryWriter bw)
		{
			bw.BaseStream.Position = offset;
			for (int i = 0; i < 4; i++)
				bw.Write((byte)tagclass[i]);
			bw.Write(ident);
		}

		public MapIndexItem GetItem(Map map)
		{
			return map.Index.ItemByIdent((uint)ident);
		}

		public int Ident
		{
			get { return ident; }
			set { ident = value; }
		}

		public bool Valid
		{
			get { return ident != -1 && map != null && map.Index.IdentExists((uint)ident); }
		}
	}
}
