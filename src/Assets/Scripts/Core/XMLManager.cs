using System;
using System.Collections.Generic;
using System.IO;
using System.Xml;
using UnityEngine;

// The game's data loader. The data ships beside the program, in its Data folder: a file per kind (weapons, armours,
// shop goods, droplings, runes, statuses, enemy spawns, floors, visual presets, pad presets). An entry is an element
// under the file's root, its key in the attribute "id" (floors: "difficulty" and "id") and its values in the other
// attributes, which its readers take by name (node.Attributes["name"], ...). A file is read once, when first asked.
public class XMLManager : MonoBehaviour
{
	public static XMLManager xmlManager;

	private static Dictionary<string, XmlElement> files = new Dictionary<string, XmlElement>();

	void Awake()
	{
		xmlManager = this;
	}

	#region Files
	// the root element of a data file (Data/<file>.xml)
	internal static XmlElement Root(string file)
	{
		XmlElement root;
		if (!files.TryGetValue(file, out root))
		{
			string folder = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Data");
			XmlDocument doc = new XmlDocument();
			doc.Load(Path.Combine(folder, file + ".xml"));
			root = doc.DocumentElement;
			files.Add(file, root);
		}
		return root;
	}

	// the first entry of the file whose attribute has the value; null when none has
	internal static XmlNode Find(string file, string attribute, string value)
	{
		foreach (XmlNode node in Root(file).ChildNodes)
		{
			if (node.Attributes != null && node.Attributes[attribute] != null && node.Attributes[attribute].Value == value)
				return node;
		}
		return null;
	}

	// the names ("name") of the entries whose attribute has the value
	private static string[] Names(string file, string attribute, string value)
	{
		List<string> names = new List<string>();
		foreach (XmlNode node in Root(file).ChildNodes)
		{
			if (node.Attributes != null && node.Attributes[attribute] != null && node.Attributes[attribute].Value == value)
				names.Add(node.Attributes["name"].Value);
		}
		return names.ToArray();
	}
	#endregion

	#region Entries
	public XmlNode FetchWeaponData(string weapon)
	{
		return Find("Weapons", "id", weapon);
	}

	public XmlNode FetchArmorData(string armor)
	{
		return Find("Armors", "id", armor);
	}

	public XmlNode FetchShopData(string item)
	{
		return Find("Shop", "id", item);
	}

	public XmlNode FetchDroplingData(string item)
	{
		return Find("Droplings", "id", item);
	}

	public XmlNode FetchRunesData(string rune)
	{
		return Find("Runes", "id", rune);
	}

	public XmlNode FetchStatusData(string status)
	{
		return Find("Statuses", "id", status);
	}

	public XmlNode FetchEnemySpawnData(string enemy)
	{
		return Find("EnemySpawns", "id", enemy);
	}

	// a preset by GPU tier (High, Medium, Low)
	public XmlNode FetchVisualData(string preset)
	{
		return Find("VisualPresets", "id", preset);
	}

	// the control presets of an input source on a platform (X360Linux, Keyboard, ...)
	public XmlNode FetchJoyData(string source)
	{
		return Find("JoyPresets", "id", source);
	}

	// a floor (1 to 5) at a difficulty
	public XmlNode FetchFloorData(string difficulty, string floor)
	{
		foreach (XmlNode node in Root("Floors").ChildNodes)
		{
			if (node.Attributes != null && node.Attributes["difficulty"] != null && node.Attributes["id"] != null
				&& node.Attributes["difficulty"].Value == difficulty && node.Attributes["id"].Value == floor)
				return node;
		}
		return null;
	}
	#endregion

	#region Lists
	public string[] GetWeapons(ArmoryEnums.ItemClass weaponClass)
	{
		return Names("Weapons", "weaponClass", weaponClass.ToString());
	}

	public string[] GetArmors(ItemEnums.EquipType equipType)
	{
		return Names("Armors", "type", equipType.ToString());
	}

	public string[] GetRunes(RuneEnums.RuneClassType classType)
	{
		return Names("Runes", "classType", classType.ToString());
	}

	// the item (weapon or armour) that shows this name
	public string GetItemName(string itemName)
	{
		XmlNode node = Find("Weapons", "name", itemName);
		if (node == null)
			node = Find("Armors", "name", itemName);
		return node != null ? node.Attributes["id"].Value : ItemEnums.ItemName.Empty.ToString();
	}

	// the rune that shows this name
	public RuneManager.RuneType GetRuneName(string runeName)
	{
		return RunesXML.GetInstance().GetRuneName(runeName);
	}
	#endregion
}
