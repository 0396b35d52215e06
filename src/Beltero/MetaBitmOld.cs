/*
 * Wraps an H2Bitmap control as an IMeta editor. The constructor builds the control to fill its
 * parent. Load stores the parent and reads the bitmap from the map stream at the item's offset,
 * passing the shared sound, bitmap and loc streams. Attach then shows or hides the control in that
 * parent.
 */
using System.Windows.Forms;
using Halo2;
using BitmControl;

namespace Beltero
{
	public class MetaBitmOld : IMeta
	{
		private Control parent;

		private H2Bitmap bitm;

		#region IMeta Members

		public PluginOptions Load(Map map, MapIndexItem item, Control parent, ActionEventHandler handler)
		{
			this.parent = parent;
			
			bitm.Read(map.stream, (int)item.RealOffset, map.SecondaryMagic, 
				item.Filename, Global.SharedStream(MapTypes.Sounds), 
				Global.SharedStream(MapTypes.Bitmaps), Global.SharedStream(MapTypes.Loc));

			return new PluginOptions();
		}

		/// <summary>
		/// Load must run first, because the parent is only set there. A true value adds the control
		/// and false removes it.
		/// </summary>
		public void Attach(bool visible)
		{
			if (visible)
            {
				this.parent.Controls.Add(this.bitm);
            }
            else
            {
                this.parent.Controls.Remove(this.bitm);
            }
		}

		public void Close()
		{
		}

		public void Apply()
		{
		}

		public void Revert()
		{
		}

		public override string ToString()
		{
			return "Old Bitmap Editor";
		}

		#endregion

		public MetaBitmOld()
		{
			bitm = new H2Bitmap();
			bitm.Dock = DockStyle.Fill;
		}
	}
}
