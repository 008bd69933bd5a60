using System;
using System.Collections.Generic;
using System.Xml;

// The runes of the game's data (Data/Runes.xml), for the rune drops (RuneManager) and the rune slots that keep their
// rune by the name it shows (RuneBase): every rune there, and a rune by its name.
public class RunesXML
{
	private static RunesXML instance;

	public static RunesXML GetInstance()
	{
		if (instance == null)
			instance = new RunesXML();
		return instance;
	}

	public List<RuneManager.RuneType> GetAllRunes()
	{
		List<RuneManager.RuneType> runes = new List<RuneManager.RuneType>();
		foreach (XmlNode node in XMLManager.Root("Runes").ChildNodes)
		{
			if (node.Attributes == null || node.Attributes["id"] == null)
				continue;
			string id = node.Attributes["id"].Value;
			if (id != RuneManager.RuneType.None.ToString() && Enum.IsDefined(typeof(RuneManager.RuneType), id))
				runes.Add((RuneManager.RuneType)Enum.Parse(typeof(RuneManager.RuneType), id));
		}
		return runes;
	}

	// no rune shows the name ("None" is no rune chosen): RuneType.None
	public RuneManager.RuneType GetRuneName(string runeName)
	{
		XmlNode node = XMLManager.Find("Runes", "name", runeName);
		if (node == null)
			return RuneManager.RuneType.None;
		return (RuneManager.RuneType)Enum.Parse(typeof(RuneManager.RuneType), node.Attributes["id"].Value);
	}
}
