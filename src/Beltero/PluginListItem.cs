/*
 * PluginList gathers the editor plugins for one map item and shares that item's map, parent
 * control and action handler with each of them. Each plugin is wrapped in a PluginListItem, which
 * loads it as soon as it is built. Loading calls the plugin's Load, processes pending window
 * messages and then marks the item loaded. A failure shows a message box instead of throwing.
 */
using System;
using System.Collections;
using System.Windows.Forms;
using Halo2;

namespace Beltero
{
	public class PluginListItem
	{
		private PluginOptions options;

		private Map map;
		private MapIndexItem item;

		private Control parent;
		
		private ActionEventHandler handler;

		/// <summary>
		/// Set only by a successful Load. A later failed Load leaves it, and the earlier Options,
		/// unchanged.
		/// </summary>
		private bool loaded = false;

		private IMeta plugin = null;

		public PluginListItem(IMeta plugin, Map map, MapIndexItem item, Control parent, ActionEventHandler handler)
		{
			this.plugin = plugin;
			this.map = map;
			this.item = item;
			this.parent = parent;
			this.handler = handler;
			
			Load();
		}

		public IMeta Plugin
		{
			get
			{
				return this.plugin;
			}
		}
		
		public PluginOptions Options
		{
			get
			{
				return this.options;
			}
		}

		public bool Loaded
		{
			get
			{
				return this.loaded;
			}
		}

		public void Load()
		{
			try
			{
				this.options = this.plugin.Load(map, item, parent, handler);
				// Processes queued window messages, such as those for controls the plugin just
				// created, before the item is flagged as loaded.
				Application.DoEvents();
				this.loaded = true;
			}
			catch (Exception ex)
			{
				// ToString gives the plugin's name, so the text reads, for example, "Failed
				// loading Old Bitmap Editor".
				MessageBox.Show("Failed loading " + this.ToString() + "\n" + ex.Message);
			}
		}

		public override string ToString()
		{
			return this.plugin.ToString();
		}
	}

	public class PluginList
	{
		private Map map;
		private MapIndexItem item;

		private Control parent;
		private ActionEventHandler handler;

		/// <summary>
		/// Holds only PluginListItem entries, which the indexer getter relies on when it casts.
		/// </summary>
		private ArrayList plugins = new ArrayList();

		public PluginList(Map map, MapIndexItem item, Control parent, ActionEventHandler handler)
		{
			this.map = map;
			this.item = item;

			this.parent = parent;
			this.handler = handler;
		}

		public PluginListItem this[int index]
		{
			get
			{
				return (PluginListItem)this.plugins[index];
			}
			set
			{
				this.plugins[index] = value;
			}
		}

		public int Count
		{
			get
			{
				return plugins.Count;
			}
		}

		public void Add(IMeta plugin)
		{
			// Building the item loads the plugin at once. The item is added even if loading
			// failed, so callers should check Loaded.
			plugins.Add(new PluginListItem(plugin, map, item, parent, handler));
		}
	}
}
