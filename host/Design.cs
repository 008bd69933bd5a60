// Scene "Asura"'s design numbers: DesignCommander's DemonLike bonuses for each floor (by the bosses killed so far),
// and the nicknames NameCollection gives a room's creatures and its heroes.
using System.Collections.Generic;

namespace Host
{
	static partial class Scenes
	{
		static void Design(DesignCommander design, NameCollection names)
		{
			Set(design, "healthBonusPerFloor", new List<int> { 2, 4, 6, 8, 10 });
			Set(design, "bossHealthPercentPerFloor", new List<float> { 20f, 30f, 40f, 50f, 60f });
			Set(names, "enemyNames", Names(new[] { "Kala", "Ugra", "Bhima", "Rakta", "Ghora", "Tikshna" }, new[] { "Danda", "Khadga", "Parigha", "Mudgara" }));
			Set(names, "heroes", Names(new[] { "Veera", "Maha", "Agni", "Vajra" }, new[] { "Sena", "Keshari", "Pratapa" }));
		}

		static EnemyName Names(string[] first, string[] last)
		{
			var names = new EnemyName();
			Set(names, "firstNames", new List<string>(first));
			Set(names, "lastNames", new List<string>(last));
			return names;
		}
	}
}
