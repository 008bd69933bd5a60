// Scene "Asura", what the fights show: the champion's and hero's bar on the HUD with the name, the ring under the
// nearest corpse, the floor's and the arena's titles; the hero's death: a notice of the lives left (NoobLike) or of
// the run's end, which fades in and then brings up the end screen (EndScreenUI.YouHaveDied) with the killer's name
// and picture, the run's runes and the way back to the menu; and the killer's portrait set (EnemyCam), far from the
// floors: a camera over a pedestal with a blank model of every creature and trap by its name, and the close or wide
// view each of them is taken with.
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

namespace Host
{
	static partial class Scenes
	{
		const int EndScreenRunes = 10;

		static void Encounters(Transform ui, Dictionary<Type, Component> made)
		{
			var enemies = (EnemyManager)made[typeof(EnemyManager)];
			var hud = (GameObject)typeof(EnemyManager).GetField("hud", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(enemies);
			GameObject heroName = Make("BossName", hud.transform, false);
			heroName.transform.localPosition = new Vector3(0f, 450f, 0f);
			Set(enemies, "heroname", heroName);
			Set(enemies, "bossName", Label("Name", heroName.transform, ""));
			Set(enemies, "champPowers", Label("Powers", heroName.transform, "", 0f, -60f));
			Set(enemies, "enemyHpBar", Hidden(Bar("BossBar", hud.transform, 0f, 420f, 600)));
			Set(enemies, "enemyHpBar2", Hidden(Bar("BossBar2", hud.transform, 0f, 390f, 600)));
			Set(enemies, "bossName2", Label("BossName2", hud.transform, "", 0f, 360f));
			Set(enemies, "enemyHighlight", Make("CorpseHighlight", null, false));
			// the floor's title as the hero flies in, and the arena's "Arena" / "Wave N": two lines that fade in and out
			foreach (int line in new[] { 1, 2 })
			{
				UILabel title = Label("EntryText" + line, ui, "", 0f, 260f - 60f * line);
				title.alpha = 0f;
				TweenAlpha fade = Fade(title.gameObject, 0f, 1f);
				fade.duration = 3f;
				fade.animationCurve = new AnimationCurve(new[] { 0f, 0.2f, 0.8f, 1f }, new[] { 0f, 1f, 1f, 0f });
				Set(made[typeof(CutSceneCamera)], "entryText" + line, title);
				Set(made[typeof(CutSceneCamera)], "entryTextTween" + line, fade);
			}
			EndScreen(ui, (EndScreenUI)made[typeof(EndScreenUI)], (UIManager)made[typeof(UIManager)], (StatsScreen)made[typeof(StatsScreen)]);
		}

		static UISlider Hidden(UISlider bar)
		{
			bar.gameObject.SetActive(false);
			return bar;
		}

		static void EndScreen(Transform ui, EndScreenUI end, UIManager manager, StatsScreen stats)
		{
			var killer = new List<UILabel>();
			var portraits = new List<UITexture>();
			GameObject screen = Make("EndScreen", ui, false);
			Set(end, "parentEndScreen", screen);
			Set(end, "leaderBoardTween", Fade(screen, 1f, 0.2f));
			killer.Add(Label("Killer", screen.transform, "", 0f, 300f));
			portraits.Add(Widget<UITexture>("KillerPortrait", screen.transform, 0f, 150f, 256, 256));
			var popUp = (RuneScreenPopUp)typeof(StatsScreen).GetField("popUp", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(stats);
			// the rune's card shows on the end screen while the mouse is over one of its runes
			Set(popUp, "endScreenParent", screen.transform);
			Set(end, "runes", RuneRow("Runes", screen.transform, popUp));
			Set(end, "runeText", Label("RuneCount", screen.transform, "", -200f, -150f));
			Set(end, "newRunes", Label("NewRunes", screen.transform, "", 200f, -150f));
			Set(end, "runeBar", Bar("RuneBar", screen.transform, 0f, -200f, 600));
			UILabel menu = Label("EndScreenMenu", screen.transform, "Main Menu", 0f, -350f);
			menu.gameObject.AddComponent<BoxCollider>();
			menu.gameObject.AddComponent<UIButton>().onClick.Add(new EventDelegate(manager, "ExitToMenu"));

			// the notices before the end screen (beside it, so that their fade runs while it is down)
			GameObject lives = DeathNotice("LivesLeft", ui, end, "You died", killer);
			Set(Label("LivesBefore", lives.transform, "", -60f, -80f).gameObject.AddComponent<LivesAnimate>(), "prevLife", true);
			Label("Lives", lives.transform, "", 60f, -80f).gameObject.AddComponent<LivesAnimate>();
			Set(end, "noobLike", lives);
			Set(end, "otherLike", DeathNotice("RunOver", ui, end, "The run is over", killer));
			GameObject won = Make("GameWon", screen.transform, false);
			Set(end, "gameWon", won);
			Set(end, "runesGameWon", RuneRow("Runes", won.transform, popUp));
			// the first ending's page (the run's map), whose Continue leads on to the "game won" page
			GameObject finished = Make("GameFinished", screen.transform, false);
			Set(end, "gameFinished", finished);
			UILabel onward = Label("VictoryContinue", finished.transform, "Continue", 0f, -250f);
			onward.gameObject.AddComponent<BoxCollider>();
			onward.gameObject.AddComponent<UIButton>().onClick.Add(new EventDelegate(end, "VictoryContinue"));
			Set(end, "unitLabel", killer);
			Set(end, "unitTex", portraits);
			Set(end, "buttonList", new List<OgreButton>());
			Set(end, "enemyCam", KillerPortrait());
		}

		static GameObject DeathNotice(string name, Transform ui, EndScreenUI end, string text, List<UILabel> killer)
		{
			UILabel notice = Label(name, ui, text, 0f, 100f);
			notice.gameObject.SetActive(false);
			killer.Add(Label("Killer", notice.transform, "", 0f, -40f));
			TweenAlpha fade = notice.gameObject.AddComponent<TweenAlpha>();
			fade.from = 0f;
			fade.to = 1f;
			fade.duration = 2f;
			fade.onFinished.Add(new EventDelegate(end, "YouHaveDied"));
			return notice.gameObject;
		}

		static List<RuneButtons> RuneRow(string name, Transform parent, RuneScreenPopUp popUp)
		{
			Transform row = Make(name, parent).transform;
			var runes = new List<RuneButtons>();
			for (int i = 0; i < EndScreenRunes; i++)
			{
				RuneButtons rune = Button<RuneButtons>("Rune" + i, row, i, "", -450f + 100f * i, 0f);
				Set(rune, "sprite", Widget<UISprite>("Icon", rune.transform, 0f, 0f, 64, 64));
				Set(rune, "popPos", Make("PopUp", rune.transform).transform);
				Set(rune, "runePop", popUp);
				Set(rune, "newObject", Make("New", rune.transform, false));
				Placeholders.Empty(rune, "up", "down");
				runes.Add(rune);
			}
			return runes;
		}

		// the portrait set: the killer stands on the pedestal, lit after a moment, taken from close by (the Deva,
		// Vanara and Naga) or from further off (the Hathira, the bosses and the traps)
		static EnemyCam KillerPortrait()
		{
			GameObject set = Make("EnemyCam");
			set.transform.position = new Vector3(0f, -500f, 0f);
			EnemyCam cam = set.AddComponent<EnemyCam>();
			GameObject camera = Make("EnemyCamera", set.transform, false);
			camera.AddComponent<Camera>();
			Set(cam, "enemyCam", camera);
			Set(cam, "lightGo", Make("Light", camera.transform));
			Set(cam, "pedestal", Make("Pedestal", camera.transform, false));
			Transform models = Make("Models", camera.transform).transform;
			var creatures = new List<GameObject>();
			var close = new List<EnemyEnums.EnemyEnum>();
			var wide = new List<EnemyEnums.EnemyEnum>();
			foreach (Unit u in units)
			{
				creatures.Add(Make(u.name, models, false));
				var unit = (EnemyEnums.EnemyEnum)Enum.Parse(typeof(EnemyEnums.EnemyEnum), u.name);
				(u.race == Hathira || u.boss ? wide : close).Add(unit);
			}
			var traps = new List<GameObject>();
			var obstacles = new List<TrapBase.ObstacleType>();
			foreach (TrapBase.ObstacleType trap in Enum.GetValues(typeof(TrapBase.ObstacleType)))
			{
				traps.Add(Make(trap.ToString(), models, false));
				obstacles.Add(trap);
			}
			Set(cam, "enemies", creatures);
			Set(cam, "traps", traps);
			var views = new List<CameraType>();
			foreach (string view in new[] { "CloseView", "WideView" })
			{
				CameraType type = Make(view, camera.transform, false).AddComponent<CameraType>();
				Set(type, "enemies", view == "CloseView" ? close : wide);
				Set(type, "obstacles", view == "CloseView" ? new List<TrapBase.ObstacleType>() : obstacles);
				views.Add(type);
			}
			Set(cam, "camTypes", views);
			return cam;
		}
	}
}
