/*
 * Adapts MatgmmLib to the IMeta interface: Load builds and fills the control, Attach adds it to or
 * removes it from the host, Apply writes and Revert rereads data.
 */
using System.Windows.Forms;
using Beltero;

namespace Halo2
{
	public class Plugin : IMeta
	{
		MatgmmLib lib;
		Control parent = null;

		public Plugin()
		{
		}

		public PluginOptions Load(Map map, MapIndexItem item, Control parent, ActionEventHandler handler)
		{
			this.parent = parent;

			lib = new MatgmmLib();
			// A static field, so it is set before LoadPlugin and shared by every MetaDependency.
			MetaDependency.map = map;
			lib.LoadPlugin(map, item.MetaOffset - map.SecondaryMagic, map.SecondaryMagic, (int)item.Size, item.Tag, handler);

			return new PluginOptions(true);
		}

		public void Attach(bool visible)
		{
			if(visible)
				parent.Controls.Add(lib);
			else
				parent.Controls.Remove(lib);
		}

		public void Apply()
		{
			lib.WriteData();
		}

		public void Revert()
		{
			lib.ReadData();
		}

		public void Close()
		{
		}
		
		public override string ToString()
		{
			return "Main Menu matg Library";
		}
	}
}
