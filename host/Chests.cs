// The chest prefabs that a room loads by name (NormalChest, DemonChest, ChestEnemy, GuardianChest): a holder with the
// chest itself, "Reward_Chest2", carrying ChestDrop of its kind, a box on the Chest layer that the mouse's ray finds
// (ChestHover), its "ChestOpen" clip and the marks that the minimap shows. The art is blank.
using System.Collections.Generic;
using UnityEngine;

namespace Host
{
	static partial class Scenes
	{
		internal static void RegisterChests()
		{
			Prefabs.builders["NormalChest"] = () => Chest("NormalChest", ChestDrop.ChestType.Normal);
			Prefabs.builders["DemonChest"] = () => Chest("DemonChest", ChestDrop.ChestType.Demon);
			Prefabs.builders["ChestEnemy"] = () => Chest("ChestEnemy", ChestDrop.ChestType.ChestEnemy);
			Prefabs.builders["GuardianChest"] = () => Chest("GuardianChest", ChestDrop.ChestType.Guardian);
		}

		static GameObject Chest(string name, ChestDrop.ChestType type)
		{
			GameObject holder = new GameObject(name);
			GameObject chest = Make("Reward_Chest2", holder.transform);
			chest.layer = (int)Layers.Layer.Chest;
			chest.tag = "Chest";
			BoxCollider box = chest.AddComponent<BoxCollider>();
			box.center = new Vector3(0f, 0.5f, 0f);
			box.size = new Vector3(1.5f, 1f, 1f);
			Animation anim = chest.AddComponent<Animation>();
			anim.AddClip("ChestOpen", 1f, false);
			ChestDrop drop = chest.AddComponent<ChestDrop>();
			Set(drop, "cType", type);
			Set(drop, "chestAnim", anim);
			Set(drop, "dropPos", Make("DropPos", chest.transform).transform);
			Set(drop, "renderList", new List<Renderer> { chest.AddComponent<Renderer>() });
			// its marks on the minimap (the key's while a key room is shut, else the chest's), shown once its room is
			// revealed or peeked; each one's ChestMinimap, handed the room, blinks it while a special room is only peeked
			var minimaps = new List<ChestMinimap>();
			foreach (string mark in new[] { "ChestMiniMap", "KeyMiniMap" })
			{
				GameObject icon = Make(mark, chest.transform, false);
				icon.layer = (int)Layers.Layer.MiniMap;
				icon.AddComponent<Renderer>();
				minimaps.Add(icon.AddComponent<ChestMinimap>());
				Set(drop, mark.Substring(0, 1).ToLower() + mark.Substring(1), icon);
			}
			Set(drop, "minimaps", minimaps);
			ChestHover hover = chest.AddComponent<ChestHover>();
			Set(hover, "chest", drop);
			Placeholders.FillPrefab(holder);
			return holder;
		}
	}
}
