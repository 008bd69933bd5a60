// Scene "Asura", what a boss fight shows: the boss's name that fades in as he enters (CutSceneCamera), and the
// dialogue (DialogueManager): while it runs the HUD's bars, spells and hot keys give way to the dialogue's bars; each
// boss has his intro, a box over his head with his line, then the hero's box with the answer, each typed out
// (TypewriterEffect) and hurried or passed on by any key.
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

namespace Host
{
	static partial class Scenes
	{
		// each boss's line as he enters
		static readonly Dictionary<EnemyEnums.EnemyEnum, string> bossLines = new Dictionary<EnemyEnums.EnemyEnum, string>
		{
			{ EnemyEnums.EnemyEnum.InfantryBoss, "Mahabala holds this gate. Turn back, demon." },
			{ EnemyEnums.EnemyEnum.ArcherBoss, "Dhanvira never misses. Your hunt ends here." },
			{ EnemyEnums.EnemyEnum.Lomash, "Lomash has seen your end in the flames." },
			{ EnemyEnums.EnemyEnum.MonkeyBoss, "RokLar will tear you apart!" },
			{ EnemyEnums.EnemyEnum.MonkeyRangeBoss, "Zelnad's aim is true. Run, demon." },
			{ EnemyEnums.EnemyEnum.MonkeyMeleeBossGreen, "Kodimba and Yodimba fight as one!" },
			{ EnemyEnums.EnemyEnum.MonkeyMeleeBossRed, "Yodimba and Kodimba fight as one!" },
			{ EnemyEnums.EnemyEnum.ElephantBoss, "Ganza crushes all who enter." },
			{ EnemyEnums.EnemyEnum.ElephantRangedBoss, "Ghorayak's guns are loaded for you." },
			{ EnemyEnums.EnemyEnum.ElephantInfantryBoss, "Heramba's hammer awaits you." },
			{ EnemyEnums.EnemyEnum.NagaBoss, "Jagdamba's coils will choke you." },
			{ EnemyEnums.EnemyEnum.NagaSupportBoss, "Badra drinks your life, demon." },
			{ EnemyEnums.EnemyEnum.Hasirama, "So the demon comes at last." },
		};

		static void BossFights(Transform ui, Dictionary<Type, Component> made)
		{
			UILabel bossName = Label("BossIntro", ui, "", 0f, 300f);
			Set(made[typeof(CutSceneCamera)], "bossName", bossName);
			Set(made[typeof(CutSceneCamera)], "bossTween", Fade(bossName.gameObject, 0f, 1f));

			var dialogue = (DialogueManager)made[typeof(DialogueManager)];
			var enemies = (EnemyManager)made[typeof(EnemyManager)];
			Transform hud = ((GameObject)typeof(EnemyManager).GetField("hud", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(enemies)).transform;
			Set(dialogue, "hud", new List<GameObject>
			{
				hud.Find("Health").gameObject, hud.Find("Stamina").gameObject, hud.Find("Spells").gameObject, hud.Find("HotKeys").gameObject,
			});
			Set(dialogue, "hudOn", new List<GameObject> { Make("DialogueBars", ui, false) });

			Transform boxes = Make("Dialogues", ui).transform;
			DialogBox answer = Dialog("HeroDialog", boxes, "Nothing stands between Asura and his vengeance.", true);
			var intros = new List<BossIntro>();
			foreach (KeyValuePair<EnemyEnums.EnemyEnum, string> line in bossLines)
				intros.Add(new BossIntro { bossName = line.Key, dialogs = new List<DialogBox> { Dialog(line.Key + "Dialog", boxes, line.Value, false), answer } });
			Set(dialogue, "bossIntros", intros);
		}

		// a box over its speaker's head: its label typed out each time it shows
		static DialogBox Dialog(string name, Transform parent, string text, bool hero, GameObject background = null)
		{
			UILabel label = Label(name, parent, text);
			label.gameObject.SetActive(false);
			DialogBox box = background == null ? label.gameObject.AddComponent<DialogBox>() : label.gameObject.AddComponent<BossEndDialogBox>();
			// the end dialogue's box for Hasirama shows its background with it and hides it as the talk moves on
			if (background != null)
			{
				Set(box, "dialogBG", background);
				Set(box, "disableBG", background);
			}
			Set(box, "textLabel", label);
			Set(box, "typeWriter", label.gameObject.AddComponent<TypewriterEffect>());
			label.gameObject.AddComponent<ResetTypeWritter>();
			Set(box, "isPlayer", hero);
			return box;
		}
	}
}
