using System;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;

namespace Tests
{
	// through the host, on a run saved from a known seed (a new run takes its seed from the clock)
	public class HudTests
	{
		// a NoobLike campaign saved and quit at floor 1's start, its seed set to 10: up the corridor ahead of the start
		// lies a room of Deva bowmen and infantry
		static readonly Lazy<string> savedRun = new Lazy<string>(() =>
		{
			string save = HostRun.NewSaveFolder();
			HostRun.Play(HostRun.NewCampaign + "press Escape\nwait 0.5\nclick PauseSaveQuit\nwait 0.5\nclick SaveQuitPromptYes\nwait 2\n", save);
			string profile = Path.Combine(save, "Profile1.sav");
			File.WriteAllText(profile, Regex.Replace(File.ReadAllText(profile), "\nSeed\t[^\n]*", "\nSeed\t10"));
			return save;
		});

		static HostRun Play(string script)
		{
			string folder = HostRun.NewSaveFolder();
			foreach (string file in Directory.GetFiles(savedRun.Value))
				File.Copy(file, Path.Combine(folder, Path.GetFileName(file)));
			return HostRun.Play(HostRun.ToTheMenu + script, folder);
		}

		const string Continue = "click Play\nwait 0.5\nclick Continue\nwait 12\nclick PressToStart\nwait 2\n";
		const string IntoTheRoom = "wait 1.5\nhold W 11\nmouse 960 380\n";

		// a fight in the first room floats the damage numbers over the creatures and the hero, the status
		// words over the hero, the name over the dead; the hero's health bar and count and the stamina bar fall, the
		// event log, on the screen, tells the blows; the hot keys show their keys and stock, and the mouse over one
		// pops up its name
		[Fact]
		public void AFightShowsTheNumbersWordsBarsAndTheLog()
		{
			string blow = "press Space\nwait 0.4\nshow Damage\nshow Label\nshow Health\nshow HP\nshow StaminaBar\nshow Event\n";
			HostRun run = Play(Continue + "show Stock\nmouse 1460 100\nwait 0.2\nshow HotKeyPopUp\n" + IntoTheRoom
				+ string.Concat(Enumerable.Repeat(blow, 30)));

			Assert.Contains("Level Generated: 10\n", run.Output);
			Assert.Contains("HotKeys/QuickHeal/Stock (520.0, -460.0, 0.0) text \"0\"", run.After("show Stock"));
			Assert.Contains("HotKeys/QuickHeal/HotKeyPopUp (500.0, -375.0, 0.0) text \"Eat Meat\"", run.After("show HotKeyPopUp"));
			Assert.Matches("Labels/EnemyDamage\\d+ \\(.*\\) text \"\\d+\"", run.Output);
			Assert.Matches("Labels/PlayerDamage\\d+ \\(.*\\) text \"\\d+\"", run.Output);
			Assert.Matches("Labels/PlayerLabel\\d+ \\(.*\\) text \"No stamina!\"", run.Output);
			Assert.Matches("Labels/StaticLabel\\d+ \\(.*\\) text \"Dead Deva ", run.Output);
			Assert.Matches("Health/HealthBar \\(.*\\) value 0\\.[0-8]", run.Output);
			Assert.Matches("Health/HP \\(.*\\) text \"[1-8]/10\"", run.Output);
			Assert.Matches("Stamina/StaminaBar \\(.*\\) value 0\\.[0-5]", run.Output);
			Assert.Matches("Events/Event\\d \\(-525\\.0, 1\\d\\d\\.0, 0\\.0\\) text \"[^\"]*dealt \\[FF0000\\]\\d+\\[-\\] damage", run.Output);
		}

		// the menu's music; the sound effects' volume lowered in the settings; the floor's music and the
		// temple's ambience; in the fight the creatures' sounds where they are, the swings' whooshes and the hero's
		// voice, each at that volume times its own
		[Fact]
		public void MusicAmbienceEffectsAndVoicePlayAtTheSettingsVolume()
		{
			string blow = "press Space\nwait 0.4\nshow Sound\nshow Channel\nshow Voice\n";
			HostRun run = Play("show Music\nclick Settings\nwait 0.5\nclick Sound\nwait 0.5\npress DownArrow\nwait 0.2\nhold LeftArrow 0.6\n"
				+ "click SoundBack\nwait 0.5\nclick SettingsBack\nwait 0.5\n" + Continue + "show Music\nshow Ambience\n" + IntoTheRoom
				+ string.Concat(Enumerable.Repeat(blow, 15)));

			Assert.Contains("SFXHandler/Music (0.0, 0.0, 0.0) playing MainMenuTheme", run.After("show Music"));
			string inGame = run.Output.Substring(run.Output.IndexOf("> click PressToStart"));
			Assert.Contains("SFXHandler/Music (0.0, 0.0, 0.0) playing InGameTheme", inGame);
			Assert.Contains("SFXHandler/Ambience (0.0, 0.0, 0.0) playing TempleAmbience at volume 0.40", inGame);
			Assert.Matches("SFXHandler/Sound\\d \\([-0-9., ]*\\) playing Deva_\\w+ at volume 0\\.20", inGame);
			Assert.Matches("SFXHandler/Channel\\d \\(.*\\) playing whoosh_alt_0\\d at volume 0\\.30", inGame);
			Assert.Matches("SFXHandler/Voice \\(.*\\) playing Asura_\\w+ at volume 0\\.40", inGame);
		}
	}

	[Collection("Game")]
	public class HudRuleTests
	{
		// the mouse over a creature puts its health bar over it, which falls as the creature is wounded; frozen, the
		// creature has the status data's word over it in its colour; the hero poisoned has the poison's bar over him
		// running down and the log tells it in the status data's words; a timed buff's icon shows the time left
		// running down, and its name
		[Fact]
		public void TheStatusWordsBarsLogLinesAndBuffTimesShow()
		{
			Game.NewRun();
			PathNode room = Engine.SceneObjects().Select(g => g.GetComponent<PathNode>())
				.First(p => p != null && p.IsUsed() && p.FilteredEnemies().Count > 0 && !p.IsEnemySpecialRoom());
			Player.player.transform.position = room.GetMidPoint().position + new Vector3(0f, 0.6f, 0f);
			GameCam.cam.ReadyCam();
			Game.Frames(2f);
			Enemy foe = room.FilteredEnemies()[0];
			Input.mousePosition = Camera.main.WorldToScreenPoint(foe.transform.position + Vector3.up);
			Game.Frames(0.1f);
			GameObject shown = GameObject.Find("UI Root/Labels/EnemyHP0");
			Assert.NotNull(shown);
			UISlider bar = shown.GetComponent<UISlider>();
			Assert.Equal(1f, bar.value);
			foe.DepleteHP(RuneManager.RuneType.None, Player.DamageType.Spell, 1f, false);
			Game.Frames(0.1f);
			Assert.True(bar.value < 1f);
			foe.Freeze(true);
			Game.Frames(0.1f);
			UILabel word = GameObject.Find("UI Root/Labels/EnemyStatus0").GetComponent<UILabel>();
			Assert.Equal("Frozen!", word.text);
			Assert.Equal(new Color(0x66 / 255f, 0xCC / 255f, 1f), word.color);

			Player.player.GetPlayerEffects().Poisonned(foe);
			Game.Frames(0.5f);
			Assert.Contains(Engine.SceneObjects(), g => g.name.StartsWith("Event") && g.GetComponent<UILabel>() != null
				&& g.GetComponent<UILabel>().text.EndsWith(" is poisoned!"));
			UISlider poison = GameObject.Find("UI Root/Labels/poisonBar/Timer").GetComponent<UISlider>();
			float left = poison.value;
			Assert.InRange(left, 0.01f, 0.99f);
			Game.Frames(0.5f);
			Assert.True(poison.value < left);

			PlayerInventory.inventory.AddItemToInvent(ItemEnums.ItemName.AnkhOfDeva, 1);
			Engine.SceneObjects().Select(g => g.GetComponent<InventSlot>()).First(s => s != null && s.name.StartsWith("Slot") && !s.IsEmpty()).QuickUse();
			Game.Frames(1f);
			Assert.Equal("Max Damage", GameObject.Find("UI Root/HUD/Consumables/Consumable0/Text").GetComponent<UILabel>().text);
			UISprite time = GameObject.Find("UI Root/HUD/Consumables/Consumable0/Duration").GetComponent<UISprite>();
			Assert.InRange(time.fillAmount, 0.85f, 0.95f);
			Game.Frames(5f);
			Assert.InRange(time.fillAmount, 0.25f, 0.6f); // the room's fight goes on around: a loose range
		}

		// the boss room entered turns the floor's music into the boss's, faded in to the music's volume
		[Fact]
		public void TheBossRoomPlaysTheBossMusic()
		{
			Game.NewRun();
			AudioSource music = GameObject.Find("SFXHandler/Music").GetComponent<AudioSource>();
			Assert.Equal("InGameTheme", music.clip.name);
			PathNode room = Engine.SceneObjects().Select(g => g.GetComponent<PathNode>())
				.First(p => p != null && p.IsUsed() && p.GetRoomSize() == RoomEnums.RoomSize.Boss);
			Player.player.transform.position = room.transform.position + room.transform.forward * 10f + new Vector3(0f, 0.6f, 0f);
			Game.Frames(6f);
			Assert.Equal("BossTheme", music.clip.name);
			Assert.True(music.isPlaying);
			Assert.Equal(1f, music.volume);
		}
	}
}
