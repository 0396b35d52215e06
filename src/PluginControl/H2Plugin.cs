using System;
using System.Collections;
using System.IO;
using System.Windows.Forms;
using System.Xml;

namespace PluginControl
{
	/// <summary>
	/// Panel that shows a tag's values as its plug-in file, Plugins\tag.xml beside the program,
	/// names them.
	/// </summary>
	// The file: <plugin><struct name="Main"><value name="..." type="float" offset="1C"/></struct></plugin>
	// Types are float, int32, int16 and byte; the offset is hex without 0x, counted from the start
	// of the tag's meta. Structs only group values.
	public class H2Plugin : System.Windows.Forms.UserControl
	{
		public class TAG_VALUE
		{
			public string name;
			public string type;
			public int offset;
			/// <summary>
			/// The value read from the meta, boxed in its type (float for float, short for int16).
			/// </summary>
			public object data;
		}

		public class TAG_STRUCT
		{
			public string name;
			public ArrayList values = new ArrayList();

			/// <summary>
			/// The first value of that name, or null.
			/// </summary>
			public TAG_VALUE Value(string name)
			{
				foreach (TAG_VALUE value in values)
				{
					if (value.name == name)
					{
						return value;
					}
				}
				return null;
			}
		}

		private ArrayList structs = new ArrayList();
		private FileStream map;
		private int metaoffset;

		/// <summary>
		/// The Plugins folder beside Example.exe.
		/// </summary>
		public static string Folder
		{
			get
			{
				return Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Plugins");
			}
		}

		/// <summary>
		/// Reads a plug-in file into a list of TAG_STRUCT, in file order. The Plugin Editor
		/// reads with it too.
		/// </summary>
		public static ArrayList ReadPlugin(string file)
		{
			ArrayList list = new ArrayList();
			XmlDocument xml = new XmlDocument();
			xml.Load(file);
			foreach (XmlNode structNode in xml.DocumentElement.SelectNodes("struct"))
			{
				TAG_STRUCT tagStruct = new TAG_STRUCT();
				tagStruct.name = structNode.Attributes["name"].Value;
				foreach (XmlNode valueNode in structNode.SelectNodes("value"))
				{
					TAG_VALUE tagValue = new TAG_VALUE();
					tagValue.name = valueNode.Attributes["name"].Value;
					tagValue.type = valueNode.Attributes["type"].Value;
					// Hex without 0x, e.g. "1C" gives 28.
					tagValue.offset = Convert.ToInt32(valueNode.Attributes["offset"].Value, 16);
					tagStruct.values.Add(tagValue);
				}
				list.Add(tagStruct);
			}
			return list;
		}

		/// <summary>
		/// Clears what the panel showed and reads Plugins\tag.xml. A missing file throws
		/// FileNotFoundException (a missing Plugins folder DirectoryNotFoundException) and leaves
		/// the panel and its values empty. metaoffset is the meta's file offset.
		/// </summary>
		public void LoadPlugin(FileStream map, int secmagic, int metaoffset, string tag)
		{
			this.Controls.Clear();
			this.structs = new ArrayList();
			this.map = map;
			this.metaoffset = metaoffset;
			this.structs = ReadPlugin(Path.Combine(Folder, tag + ".xml"));
		}

		/// <summary>
		/// Reads every value of the loaded plug-in from the meta. The reader is not closed, as
		/// that would close the map's stream.
		/// </summary>
		public void ReadTagForPlugin()
		{
			BinaryReader reader = new BinaryReader(map);
			foreach (TAG_STRUCT tagStruct in structs)
			{
				foreach (TAG_VALUE tagValue in tagStruct.values)
				{
					map.Position = metaoffset + tagValue.offset;
					switch (tagValue.type)
					{
						case "float":
							tagValue.data = reader.ReadSingle();
							break;
						case "int32":
							tagValue.data = reader.ReadInt32();
							break;
						case "int16":
							tagValue.data = reader.ReadInt16();
							break;
						case "byte":
							tagValue.data = reader.ReadByte();
							break;
					}
				}
			}
		}

		/// <summary>
		/// Shows the values read, a group box per struct with a labelled read-only box per value.
		/// </summary>
		public void LoadPluginUI()
		{
			int top = 0;
			this.SuspendLayout();
			foreach (TAG_STRUCT tagStruct in structs)
			{
				GroupBox structGroupBox = new GroupBox();
				structGroupBox.Location = new System.Drawing.Point(0, top);
				structGroupBox.Size = new System.Drawing.Size(344, 24 + tagStruct.values.Count * 24);
				structGroupBox.Text = tagStruct.name;
				int y = 16;
				foreach (TAG_VALUE tagValue in tagStruct.values)
				{
					Label valueLabel = new Label();
					valueLabel.Location = new System.Drawing.Point(8, y + 2);
					valueLabel.Size = new System.Drawing.Size(192, 16);
					valueLabel.Text = tagValue.name;
					TextBox valueTextBox = new TextBox();
					valueTextBox.Location = new System.Drawing.Point(208, y);
					valueTextBox.Size = new System.Drawing.Size(128, 20);
					valueTextBox.ReadOnly = true;
					valueTextBox.Text = Convert.ToString(tagValue.data);
					structGroupBox.Controls.Add(valueLabel);
					structGroupBox.Controls.Add(valueTextBox);
					y += 24;
				}
				this.Controls.Add(structGroupBox);
				top += structGroupBox.Height + 4;
			}
			this.ResumeLayout(false);
		}

		/// <summary>
		/// The first struct of that name, or null.
		/// </summary>
		public TAG_STRUCT Structs(string name)
		{
			foreach (TAG_STRUCT tagStruct in structs)
			{
				if (tagStruct.name == name)
				{
					return tagStruct;
				}
			}
			return null;
		}
	}
}
