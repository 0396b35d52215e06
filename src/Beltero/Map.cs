using System;
using System.IO;
using System.Text;
using System.Windows.Forms;
using System.Runtime.InteropServices;

namespace Beltero
{
	/// <summary>
	/// One open map file: its header, its index and the two magics that turn the index's meta
	/// values into file offsets.
	/// </summary>
	public class Map
	{
		public FileStream stream = null;
		private MapHeader header = null;
		private MapIndex index = null;
		private uint magic = 0;
		private uint secondarymagic = 0;
		private bool opened = false;

		// Every tag class of the format with its readable name; IsTag and TagName read this one
		// table.
		private static readonly string[,] tagclasses = new string[,] {
			{"<fx>", "Sound Effect Template"},
			{"adlg", "AI Dialogue Globals"}, {"ai**", "AI Dialogue"}, {"ant!", "Antenna"},
			{"bipd", "Biped"}, {"bitm", "Bitmap"}, {"bloc", "Crate"}, {"bsdt", "Breakable Surface"},
			{"char", "Character"}, {"clwd", "Cloth"}, {"coll", "Collision Model"},
			{"colo", "Color Table"}, {"cont", "Contrail"}, {"crea", "Creature"},
			{"ctrl", "Device Control"},
			{"deca", "Decal"}, {"DECP", "Decorators"}, {"DECR", "Decorator Set"},
			{"dobc", "Detail Object Collection"}, {"effe", "Effect"}, {"egor", "Screen Effect"},
			{"eqip", "Equipment"}, {"fog ", "Fog"}, {"foot", "Material Effects"},
			{"fpch", "Patchy Fog"}, {"garb", "Garbage"}, {"gldf", "Chocolate Mountain"},
			{"goof", "Multiplayer Variant Settings"}, {"grhi", "Grenade HUD Interface"},
			{"hlmt", "Model"}, {"hmt ", "HUD Message Text"}, {"hud#", "HUD Number"},
			{"hudg", "HUD Globals"}, {"itmc", "Item Collection"}, {"jmad", "Model Animation Graph"},
			{"jpt!", "Damage Effect"}, {"lens", "Lens Flare"}, {"lifi", "Device Light Fixture"},
			{"ligh", "Light"},
			{"lsnd", "Looping Sound"}, {"ltmp", "Lightmap"}, {"mach", "Device Machine"},
			{"matg", "Globals"}, {"mcsr", "Mouse Cursor Definition"}, {"mdlg", "AI Mission Dialogue"},
			{"MGS2", "Light Volume"}, {"mode", "Render Model"}, {"mpdt", "Material Physics"},
			{"mply", "Multiplayer Scenario Description"}, {"mulg", "Multiplayer Globals"},
			{"nhdt", "New HUD Definition"}, {"phmo", "Physics Model"}, {"phys", "Physics"},
			{"pixl", "Pixel Shader"}, {"pmov", "Particle Physics"}, {"pphy", "Point Physics"},
			{"proj", "Projectile"},
			{"prt3", "Particle"}, {"PRTM", "Particle Model"}, {"sbsp", "Structure BSP"},
			{"scen", "Scenery"}, {"scnr", "Scenario"}, {"sfx+", "Sound Effect Collection"},
			{"shad", "Shader"}, {"sily", "Text Value Pair Definition"}, {"skin", "User Interface List Skin"},
			{"sky ", "Sky"}, {"slit", "Shader Light Response"}, {"sncl", "Sound Classes"},
			{"snd!", "Sound"}, {"snde", "Sound Environment"}, {"snmx", "Sound Mix"},
			{"spas", "Shader Pass"}, {"spk!", "Sound Dialogue Constants"},
			{"ssce", "Sound Scenery"}, {"stem", "Shader Template"}, {"styl", "Style"},
			{"tdtl", "Liquid"}, {"trak", "Camera Track"}, {"udlg", "Dialogue"},
			{"ugh!", "Sound Cache File Gestalt"},
			{"unhi", "Unit HUD Interface"}, {"unic", "Multilingual Unicode String List"},
			{"vehc", "Vehicle Collection"}, {"vehi", "Vehicle"}, {"vrtx", "Vertex Shader"},
			{"weap", "Weapon"}, {"weat", "Weather System"}, {"wgit", "User Interface Screen Widget"},
			{"wgtz", "User Interface Globals"}, {"wigl", "User Interface Shared Globals"},
			{"wind", "Wind"}, {"wphi", "Weapon HUD Interface"}
		};

		public Map()
		{
		}

		/// <summary>
		/// Returns 1 for an opened map, 2 for a file that is not a map and 0 when the file could
		/// not be opened, after saying why.
		/// </summary>
		public int Open(string filename, bool readOnly)
		{
			try
			{
				stream = new FileStream(filename, FileMode.Open, readOnly ? FileAccess.Read : FileAccess.ReadWrite, FileShare.ReadWrite);
			}
			catch (Exception e)
			{
				MessageBox.Show(e.Message, "Could not open the map");
				return 0;
			}
			header = new MapHeader();
			if (!header.Read(stream))
			{
				Close();
				return 2;
			}
			index = new MapIndex();
			index.ReadIndex(ref stream, header.IndexOffset, header.StringOffset);
			magic = index.IndexMagic - (header.IndexOffset + 32);
			if (index.ItemCount > 0)
			{
				secondarymagic = index.Item(0).MetaOffset - (header.IndexOffset + header.IndexSize);
			}
			opened = true;
			return 1;
		}

		public void Close()
		{
			if (stream != null)
			{
				stream.Close();
				stream = null;
			}
			if (index != null)
			{
				index.Close();
			}
			opened = false;
		}

		public bool Opened
		{
			get { return this.opened; }
		}

		public MapHeader Header
		{
			get { return this.header; }
		}

		public MapIndex Index
		{
			get { return this.index; }
		}

		public uint Magic
		{
			get { return this.magic; }
		}

		public uint SecondaryMagic
		{
			get { return this.secondarymagic; }
		}

		public uint Signature
		{
			get { return this.header.Signature; }
		}

		/// <summary>
		/// tag is the class in reading order, e.g. "bitm".
		/// </summary>
		public static bool IsTag(string tag)
		{
			for (int i = 0; i < tagclasses.GetLength(0); i++)
			{
				if (tagclasses[i, 0] == tag)
				{
					return true;
				}
			}
			return false;
		}

		/// <summary>
		/// tag is the bracketed form, e.g. "[bitm]".
		/// </summary>
		public static string TagName(string tag)
		{
			for (int i = 0; i < tagclasses.GetLength(0); i++)
			{
				if ("[" + tagclasses[i, 0] + "]" == tag)
				{
					return tagclasses[i, 1];
				}
			}
			return "Unknown";
		}

		/// <summary>
		/// The outside signer, which writes its own signature into the map.
		/// </summary>
		[DllImport("FabLib.dll")]
		public static extern int H2CheckSum(int key);
	}

	/// <summary>
	/// The 0x800-byte header at the start of a map.
	/// </summary>
	public class MapHeader
	{
		private uint indexoffset;
		private uint indexsize;
		private uint metasize;
		private uint maptype;
		private string name;
		private uint stringoffset;
		private uint signature;

		/// <summary>
		/// Returns false when the file is shorter than a header or lacks "daeh" at 0 or "toof"
		/// at 0x7FC.
		/// </summary>
		public bool Read(FileStream fs)
		{
			if (fs.Length < 0x800)
			{
				return false;
			}
			BinaryReader br = new BinaryReader(fs);
			fs.Seek(0, SeekOrigin.Begin);
			string head = Encoding.ASCII.GetString(br.ReadBytes(4));
			fs.Seek(0x7FC, SeekOrigin.Begin);
			string foot = Encoding.ASCII.GetString(br.ReadBytes(4));
			if (head != "daeh" || foot != "toof")
			{
				return false;
			}
			fs.Seek(0x10, SeekOrigin.Begin);
			indexoffset = br.ReadUInt32();
			indexsize = br.ReadUInt32();
			metasize = br.ReadUInt32();
			fs.Seek(0x140, SeekOrigin.Begin);
			maptype = br.ReadUInt32();
			fs.Seek(0x198, SeekOrigin.Begin);
			name = Encoding.ASCII.GetString(br.ReadBytes(32)).TrimEnd('\0');
			fs.Seek(0x2C4, SeekOrigin.Begin);
			stringoffset = br.ReadUInt32();
			RefreshSig(fs);
			return true;
		}

		public void RefreshSig(FileStream fs)
		{
			BinaryReader br = new BinaryReader(fs);
			fs.Seek(0x2D0, SeekOrigin.Begin);
			signature = br.ReadUInt32();
		}

		public string MapType
		{
			get
			{
				switch (maptype)
				{
					case 0: return "Single Player";
					case 1: return "Multi Player";
					case 2: return "Main Menu";
					case 3: return "Shared";
					case 4: return "Single Player Shared";
					default: return "Unknown";
				}
			}
		}

		public string Name
		{
			get { return this.name; }
		}

		public uint IndexOffset
		{
			get { return this.indexoffset; }
		}

		public uint IndexSize
		{
			get { return this.indexsize; }
		}

		public uint MetaSize
		{
			get { return this.metasize; }
		}

		public uint StringOffset
		{
			get { return this.stringoffset; }
		}

		public uint Signature
		{
			get { return this.signature; }
		}
	}

	/// <summary>
	/// An item's name and where it lies in the file.
	/// </summary>
	public struct MapIndexString
	{
		public long _offset;
		public string _filename;
	}
}
