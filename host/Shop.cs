// The shopkeeper and the blacksmith in their rooms ("Floor1Shop", "Floor1BlackSmith", ...): an object tagged Shop on
// the Chest layer, where the mouse's ray finds it, carrying Shop with its room, the point one snaps to before it, its
// highlight and the points in front of it where the blacksmith's forged items land. The mouse on the inventory's and
// the shop's slots: hovering a slot selects it (its item's tab opens), as the HUD's hot keys do. The profile's coins on
// the HUD and its keys on the inventory screen; the shop screen's Close button. The art is blank.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Host
{
	static partial class Scenes
	{
		static readonly HashSet<Func<UnityEngine.Object>> shopRooms = new HashSet<Func<UnityEngine.Object>>();

		static void Shops(Transform ui, Dictionary<Type, Component> made)
		{
			// the coins on the HUD, the keys on the inventory screen, as the profile has them
			var profile = (PlayerProfile)made[typeof(PlayerProfile)];
			Set(profile, "ingamelabel", Label("Coins", ui.Find("HUD"), "0", -800f, 450f));
			Set(profile, "inventKeyLabel", Label("Keys", ui.Find("InventoryScreen"), "0", 400f, 300f));

			for (int floor = 1; floor <= 5; floor++)
				foreach (string kind in new[] { "Shop", "BlackSmith" })
				{
					string name = "Floor" + floor + kind;
					Func<UnityEngine.Object> room = Prefabs.builders[name];
					if (shopRooms.Contains(room)) continue;
					Func<UnityEngine.Object> withShop = () => ShopKeeper((GameObject)room());
					shopRooms.Add(withShop);
					Prefabs.builders[name] = withShop;
				}

			// the shop screen's way out
			UILabel close = Label("CloseShop", ui.Find("ShopScreen"), "Close", 400f, -400f);
			close.gameObject.AddComponent<BoxCollider>();
			close.gameObject.AddComponent<UIButton>().onClick.Add(new EventDelegate((ArmoryUI)made[typeof(ArmoryUI)], "CloseArmory"));

			var inventory = (PlayerInventory)made[typeof(PlayerInventory)];
			var slots = new List<InventSlot>((List<InventSlot>)Get(inventory, "inventoryList"));
			slots.AddRange((List<InventSlot>)Get(inventory, "duplicateInventory"));
			foreach (InventSlot slot in slots)
			{
				UIEventTrigger hover = slot.gameObject.AddComponent<UIEventTrigger>();
				hover.onHoverOver.Add(new EventDelegate(slot, "Select"));
				hover.onHoverOut.Add(new EventDelegate((ArmoryUI)made[typeof(ArmoryUI)], "HoverOff"));
			}
		}

		static object Get(object target, string field)
		{
			return target.GetType().GetField(field, System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).GetValue(target);
		}

		// the keeper stands in the room's middle, a step beyond the point the room's shop is found by
		static GameObject ShopKeeper(GameObject room)
		{
			GameObject keeper = Make("ShopKeeper", room.transform);
			keeper.transform.localPosition = new Vector3(0f, 0f, RoomWidth / 2f + 1.5f);
			keeper.tag = Tags.Tag.Shop.ToString();
			keeper.layer = (int)Layers.Layer.Chest;
			BoxCollider box = keeper.AddComponent<BoxCollider>();
			box.center = new Vector3(0f, 1f, 0f);
			box.size = new Vector3(4f, 2f, 4f);
			Shop shop = keeper.AddComponent<Shop>();
			Set(shop, "room", room.GetComponent<PathNode>());
			shop.snapPositions = new List<GameObject> { Point("Snap", keeper.transform, 0f, -1.5f, Vector3.forward) };
			Set(shop, "enableShopGos", new List<GameObject>());
			Set(shop, "highlightGo", Make("Highlight", keeper.transform, false));
			var points = new List<GameObject>();
			for (int i = 0; i < 5; i++)
				points.Add(Point("DropPoint" + i, keeper.transform, -4f + 2f * i, -4f, Vector3.back));
			Set(shop, "shopPoints", points);
			return room;
		}
	}
}
