using System.Reflection;
using UnityEngine;
using Xunit;

namespace Tests
{
	public class ShopTests
	{
		// a new campaign with the cheat panel on (its teleport and its coins), the hero put in the shop room before the
		// keeper: the mouse on the keeper and a right click open the shop, the mouse on the water's slot shows its tab
		static readonly string AtTheShop = HostRun.NewCampaign.Replace("click Play", "click Off\nwait 0.1\nclick Play")
			+ "wait 2\nclick Shop Room\nwait 1\nmouse 960 540\nwait 0.1\npress Mouse1\nwait 0.5\nmouse 560 640\nwait 0.3\n";

		// with the panel's coins, two waters bought (the confirm key twice) and the shop closed
		static readonly string TwoWatersBought = AtTheShop.Replace("click Shop Room", "click Keys & Coins\nclick Shop Room")
			+ "press F\nwait 0.3\npress F\nwait 0.5\nclick CloseShop\nwait 0.5\n";

		// walking up to the keeper and clicking him opens the shop; with no coins the water is refused, with
		// the profile's coins it is bought: the coins go down by its price and the shop's stock by one
		[Fact]
		public void TheShopSellsForTheProfilesCoinsAndRefusesWhenShort()
		{
			HostRun run = HostRun.Play(AtTheShop + "show ShopScreen\nshow Cost\nshow Name\npress F\nwait 1\nshow PlayerLabel\n"
				+ "click CloseShop\nwait 0.5\nclick Keys & Coins\nclick Shop Room\nwait 0.5\nshow Coins\n"
				+ "mouse 960 540\nwait 0.1\npress Mouse1\nwait 0.5\nmouse 560 640\nwait 0.3\npress F\nwait 0.5\nshow Coin\nshow Count\n");

			Assert.Contains("UI Root/ShopScreen (", run.After("show ShopScreen"));
			Assert.Contains("ItemTab/Name (550.0, 130.0, 0.0) text \"Water\"", run.After("show Name"));
			Assert.Contains("ItemTab/Cost (700.0, 190.0, 0.0) text \"2\"", run.After("show Cost"));
			Assert.Contains("text \"Not enough gold!\"", run.After("show PlayerLabel"));
			Assert.Contains("Coins (-800.0, 450.0, 0.0) text \"1000\"", run.After("show Coins"));
			Assert.Contains("Coins (-800.0, 450.0, 0.0) text \"998\"", run.After("show Coin"));
			Assert.Contains("Shop1/Goods5/Count (-375.0, 75.0, 0.0) text \"1\"", run.After("show Count"));
		}

		// what is bought fills the inventory's slots; the inventory key opens the inventory, the mouse on a slot
		// and the confirm key use its item (the log tells, the slot empties), the inventory key closes it
		[Fact]
		public void AnInventoryItemIsUsed()
		{
			HostRun run = HostRun.Play(TwoWatersBought + "press I\nwait 0.5\nshow InventoryScreen\n"
				+ "mouse 660 440\nwait 0.3\nshow Icon\npress F\nwait 0.5\nshow Event\nshow icon\n"
				+ "press I\nwait 0.5\nshow Inventory\n");

			Assert.Contains("UI Root/InventoryScreen (", run.After("show InventoryScreen"));
			string bought = run.After("show Icon");
			Assert.Contains("Slot0/Icon (-300.0, -100.0, 0.0) sprite WaterTex", bought);
			Assert.Contains("Slot1/Icon (-200.0, -100.0, 0.0) sprite WaterTex", bought);
			Assert.Contains("Events/Event0 (-525.0, 180.0, 0.0) text \"Arjun has [00FF00]put out the flames[-] from Water\"", run.After("show Event"));
			string used = run.After("show icon");
			Assert.DoesNotContain("Slot0/Icon (-300.0, -100.0, 0.0) sprite", used);
			Assert.Contains("Slot1/Icon (-200.0, -100.0, 0.0) sprite WaterTex", used);
			Assert.DoesNotContain("InventoryScreen (", run.After("show Inventory"));
		}

		// the drop key (X, as bound) on an inventory slot throws its item beside the hero: the log tells, the slot
		// empties, and with the inventory closed the item lies on the floor under its name; on the class's own weapon the
		// key is refused by the cannot-drop pop-up. The game has no other way to be rid of an item (nothing destroys one)
		[Fact]
		public void AnInventoryItemIsDroppedAndTheClassWeaponIsNot()
		{
			HostRun run = HostRun.Play(TwoWatersBought + "show Label\npress I\nwait 0.5\nshow Key\n"
				+ "mouse 660 440\nwait 0.3\npress X\nwait 0.5\nshow Event0\nshow Icon\n"
				+ "mouse 660 640\nwait 0.3\npress X\nwait 2\nshow CannotDrop\nshow icon\npress I\nwait 1\nshow StaticLabel\n");

			Assert.Contains("KeyboardActions/Key (150.0, -400.0, 0.0) text \"X\"", run.After("show Key"));
			Assert.Contains("Event0 (-525.0, 180.0, 0.0) text \"Arjun has dropped [00FF00]Water[-]\"", run.After("show Event0"));
			string dropped = run.After("show Icon");
			Assert.DoesNotContain("Slot0/Icon (-300.0, -100.0, 0.0) sprite", dropped);
			Assert.Contains("Slot1/Icon (-200.0, -100.0, 0.0) sprite WaterTex", dropped);
			Assert.Contains("InventoryScreen/CannotDrop (-300.0, 100.0, 0.0) text \"Cannot drop this item\"", run.After("show CannotDrop"));
			Assert.Contains("Melee/Icon (-300.0, 100.0, 0.0) sprite W_WarriorMaceTex", run.After("show icon"));
			System.Func<string, int> waters = shown => shown.Split("text \"Water\"").Length - 1;
			Assert.Equal(waters(run.After("show Label")) + 1, waters(run.After("show StaticLabel")));
		}
	}
}

namespace Tests
{
	[Collection("Game")]
	public class ShopRuleTests
	{
		// an equipped weapon's stats reach the hero (the inventory's melee damage), it is saved with the run, and the
		// swap key takes up the ranged weapon and back
		[Fact]
		public void AnEquippedWeaponChangesTheAttackDamageAndTheSwapKeySwaps()
		{
			Game.NewRun();
			Assert.Equal("3-4", Melee());
			Assert.True(ArmoryManager.aManager.EquipItem("W_MautMaul", Player.player.transform.position));
			Assert.Equal("4-6", Melee());
			Assert.Equal("W_MautMaul", GameSave.LoadStrData(GameSave.DataType.curWeapon));
			Game.Press(KeyCode.R);
			Assert.Equal(PlayerEnums.HeroType.Range, Player.player.GetSwap().GetHeroType());
			Game.Press(KeyCode.R);
			Assert.Equal(PlayerEnums.HeroType.Melee, Player.player.GetSwap().GetHeroType());
		}

		// an ankh of Deva makes every hit its highest: beside an ankh of Hathira's bonus, a shot does the bow's top damage
		// and the bonus once; two mastikshs of Hathira eaten in turn add up their xp a kill while both run, and leave
		// none once both have ended
		[Fact]
		public void AnAnkhsTopShotAddsTheBonusOnceAndTwoMastikshsAddUp()
		{
			Game.NewRun();
			PlayerInventory.inventory.AddItemToInvent(ItemEnums.ItemName.AnkhOfDeva, 1);
			PlayerInventory.inventory.AddItemToInvent(ItemEnums.ItemName.AnkhOfHathira, 1);
			PlayerInventory.inventory.AddItemToInvent(ItemEnums.ItemName.MastikshOfHathira, 2);
			Use(660f, 760f, 860f);
			Assert.Equal(2f + Player.player.GetAttribute().RangeDamage, Player.player.GetDamage(true));
			Game.Frames(5f);
			Use(860f);
			Assert.Equal(2, Player.player.GetAttribute().XpBoost);
			Game.Frames(21f);
			Assert.Equal(0, Player.player.GetAttribute().XpBoost);
		}

		// the inventory opened, the mouse on each slot (its x on the screen) and the confirm key, then closed
		static void Use(params float[] slots)
		{
			Game.Press(KeyCode.I, 0.2f);
			foreach (float x in slots)
			{
				Input.mousePosition = new Vector3(x, 440f, 0f);
				Game.Frames(0.3f);
				Game.Press(KeyCode.F, 0.2f);
			}
			Game.Press(KeyCode.I, 0.2f);
		}

		static string Melee()
		{
			Game.Press(KeyCode.I, 0.2f);
			string shown = GameObject.Find("melee").GetComponent<UILabel>().text;
			Game.Press(KeyCode.I, 0.2f);
			return shown;
		}

		// an ankh used from the inventory boosts the damage while its buff's timer runs on the HUD, and both end after
		// its 10 seconds (its icon goes); the quick-heal key eats a meat from the inventory
		[Fact]
		public void AnAnkhsBuffRunsOutAndTheQuickHealKeyEatsMeat()
		{
			Game.NewRun();
			PlayerInventory.inventory.AddItemToInvent(ItemEnums.ItemName.AnkhOfHathira, 1);
			PlayerInventory.inventory.AddItemToInvent(ItemEnums.ItemName.SmallMeat, 1);
			Game.Press(KeyCode.I, 0.2f);
			Input.mousePosition = new Vector3(660f, 440f, 0f);
			Game.Frames(0.3f);
			Game.Press(KeyCode.F, 0.2f);
			Game.Press(KeyCode.I, 5f);
			UISprite timer = GameObject.Find("Consumable0").transform.Find("Duration").GetComponent<UISprite>();
			Assert.Equal(2f, Player.player.GetAttribute().AnkhDmgBoost);
			Assert.True(timer.enabled && timer.fillAmount < 0.6f && timer.fillAmount > 0.4f, timer.fillAmount.ToString());
			Game.Frames(5.5f);
			Assert.Equal(0f, Player.player.GetAttribute().AnkhDmgBoost);
			Assert.False(timer.enabled);
			Assert.False(timer.transform.parent.gameObject.activeSelf);

			typeof(Player).GetField("currentHP", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(Player.player, Player.player.GetHP() - 2f);
			float hurt = Player.player.GetHP();
			Game.Press(KeyCode.H);
			Assert.Equal(hurt + 2f, Player.player.GetHP());
			Assert.Equal(0, PlayerInventory.inventory.HealCount());
		}
	}
}

namespace Tests
{
	// the shop and the blacksmith of the run saved at floor 1's start from seed 1 (its floor has both), reached by the
	// cheat panel
	[Collection("Game")]
	public class SavedRunShopTests
	{
		// the panel on, the saved run continued, coins given, the hero put before the keeper (or smith): the mouse on him
		// and a right click open the shop; then an item (the mouse on its slot) and the confirm key; the shop closed,
		// a step toward the keeper (the hero stood off 3 from him) lets go of his shop, as Shop does between 2 and 3 away
		static HostRun Buy(string room, string slot, string step, string script)
		{
			return HostRun.Play(HostRun.ToTheMenu + "click Off\nwait 0.1\nclick Play\nwait 0.5\nclick Continue\nwait 10\n"
				+ "click PressToStart\nwait 3\nclick Keys & Coins\nclick " + room + "\nwait 1\nmouse 960 540\nwait 0.1\n"
				+ "press Mouse1\nwait 0.5\nshow BlackSmith\nmouse " + slot + "\nwait 0.3\nshow Name\nshow Cost\npress F\nwait 1\n"
				+ "show Coins\nshow Event0\nshow Label\nclick CloseShop\nwait 0.5\n" + step + "\nwait 0.3\n" + script, Game.SavedRun("1"));
		}

		static HostRun Forge(string order, string script)
		{
			return Buy("BlackSmith Room", order, "hold A 0.1", script);
		}

		// the hero walks onto what was forged
		const string ToTheForged = "hold D 0.4\nhold S 0.45\nwait 0.5\n";

		// the forge's order is paid in coins; the smith's weapon lands on the floor before him (its name over
		// it); the hero walks onto it: its tab and the equipped weapon's are shown side by side, the confirm key equips
		// it and the melee damage grows
		[Fact]
		public void TheSmithForgesAWeaponThatIsComparedAndEquippedFromTheFloor()
		{
			HostRun run = Forge("560 740", "press I\nwait 0.3\nshow melee\npress I\nwait 0.3\nshow Drop1\n" + ToTheForged
				+ "show Name\nshow Compare\npress F\nwait 1\nshow Label\npress I\nwait 0.3\nshow melee\n");

			Assert.Contains("UI Root/ShopScreen/BlackSmith (", run.After("show BlackSmith"));
			Assert.Contains("ItemTab/Name (550.0, 130.0, 0.0) text \"Forge a Weapon\"", run.After("show Name"));
			Assert.Contains("ItemTab/Cost (700.0, 190.0, 0.0) text \"8\"", run.After("show Cost"));
			Assert.Contains("Coins (-800.0, 450.0, 0.0) text \"992\"", run.After("show Coins"));
			Assert.Contains("text \"Arjun has bought [00FF00]Gajodhar[-]\"", run.After("show Event0"));
			Assert.Contains("text \"Gajodhar\"", run.After("show Label"));
			Assert.Contains("Stats/melee (400.0, 200.0, 0.0) text \"3-4\"", run.After("show melee"));
			Assert.Contains("ItemDropManager/Drop1 (-196.5, 0.5, 166.0)", run.After("show Drop1"));
			string near = run.Last("show Name");
			Assert.Contains("ItemTab/Name (600.0, -20.0, 0.0) text \"Gajodhar\"", near);
			Assert.Contains("EquippedTab/Name (600.0, -20.0, 0.0) text \"Warrior's Mace\"", near);
			Assert.Contains("ItemTab/StatsTab/Stat0/Compare (700.0, -170.0, 0.0) text \"+2\"", run.After("show Compare"));
			string taken = run.Last("show Label");
			Assert.Contains("text \"Equipped!\"", taken);
			Assert.DoesNotContain("Gajodhar", taken);
			Assert.Contains("Stats/melee (400.0, 200.0, 0.0) text \"4-6\"", run.Last("show melee"));
		}

		// a forged leg armour taken up from the floor is worn (its slot shows it) and its health is the hero's;
		// save & quit and Continue keep both
		[Fact]
		public void AForgedArmourIsWornAndKeptBySaveAndContinue()
		{
			HostRun run = Forge("860 740", ToTheForged + "press F\nwait 1\nshow Label\npress I\nwait 0.3\nshow health\nshow Icon\n"
				+ "press I\nwait 0.3\npress Escape\nwait 0.5\nclick PauseSaveQuit\nwait 0.5\nclick SaveQuitPromptYes\nwait 2\n"
				+ "click Continue\nwait 12\nclick PressToStart\nwait 3\npress I\nwait 0.3\nshow Health\nshow icon\n");

			Assert.Contains("text \"Arjun has bought [00FF00]Siphai Leg Kavach[-]\"", run.After("show Event0"));
			Assert.Contains("text \"Equipped!\"", run.Last("show Label"));
			foreach (string shown in new[] { "show health", "show Health" })
				Assert.Contains("Stats/health (400.0, 80.0, 0.0) text \"10/11\"", run.After(shown));
			foreach (string shown in new[] { "show Icon", "show icon" })
				Assert.Contains("InventoryScreen/Leg/Icon (100.0, 100.0, 0.0) sprite F_SiphaiLegKavachTex", run.After(shown));
		}

		// a quiver bought at the shop waits in the inventory; the quick-quiver key with the quivers full says so
		// and keeps it; two arrows shot, the key uses it: the arrows come back and its slot empties
		[Fact]
		public void TheQuickQuiverKeyRefillsTheArrowsFromTheInventory()
		{
			HostRun run = Buy("Shop Room", "960 740", "hold W 0.1", "press I\nwait 0.3\nshow Icon\npress I\nwait 0.3\npress G\nwait 0.5\n"
				+ "show PlayerLabel\npress R\nwait 0.5\nmouse 960 300\npress Space\nwait 1\npress Space\nwait 1\npress G\nwait 0.5\n"
				+ "show Label\npress I\nwait 0.3\nshow icon\n");

			Assert.Contains("ItemTab/Name (550.0, 130.0, 0.0) text \"Quiver\"", run.After("show Name"));
			Assert.Contains("InventoryScreen/Slot0/Icon (-300.0, -100.0, 0.0) sprite ShopQuiverTex", run.After("show Icon"));
			Assert.Contains("text \"Quivers are full!\"", run.After("show PlayerLabel"));
			string used = run.Last("show Label");
			Assert.Contains("text \"Arrows restored!\"", used);
			Assert.DoesNotContain("Quivers are full!", used);
			Assert.DoesNotContain("Slot0/Icon (-300.0, -100.0, 0.0) sprite", run.After("show icon"));
		}
	}
}
