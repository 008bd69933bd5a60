// Scene "Asura", the loading screen: the progress bar, the level map with the hero's marker, a screen per floor, a tip
// (RandLoading), "Loading..." and then "Press to start" (wired to LoadManager.FinishLoading, as the scene wires its
// button). The exit portal's pop-up (on to the next floor, or stay), and the level-end screen between floors, whose
// "Next floor" loads the next one (GameSetUp.StartCampaignSetUp for the next level, as the scene wires its button).
using System.Collections.Generic;
using UnityEngine;

namespace Host
{
	static partial class Scenes
	{
		// the tips the loading screen draws from (RandLoading's lines, a label each)
		static readonly string[] loadingTips =
		{
			"Consume a corpse to heal, or scavenge it for loot.",
			"A champion comes to the floors once enough of his kind have fallen.",
			"Escape pauses the game; save and quit keeps the run for later.",
			"Each floor ends with its boss, whose exit portal leads down to the next.",
		};

		static void LoadingScreen(Transform ui, LoadManager load, GameSetUp setUp)
		{
			GameObject screen = Make("LoadingScreen", ui, false);
			Set(load, "loadingScreen", screen);
			GameObject loading = Make("Loading", screen.transform, false);
			Set(load, "loading", loading);
			GameObject end = Make("LevelEndScreen", ui, false);
			Set(load, "levelEndScreen", end);
			Set(load, "noobLike", Make("NoobLikeEnd", ui, false));
			Set(load, "otherLike", Make("OtherLikeEnd", ui, false));
			UISlider bar = Bar("LoadingBar", screen.transform, 0f, -400f);
			bar.value = 0f;
			Set(load, "loadingBar", bar);
			Set(load, "tween", Fade(screen, 0f, 1f));
			Set(load, "endTween", Fade(Make("LevelEndFade", ui, false), 0f, 1f));
			Set(load, "loadingText", Label("LoadingText", screen.transform, "Loading...", 0f, -350f).gameObject);
			UILabel start = Label("PressToStart", screen.transform, "Press to start", 0f, -350f);
			start.gameObject.AddComponent<BoxCollider>();
			start.gameObject.AddComponent<UIButton>().onClick.Add(new EventDelegate(load, "FinishLoading"));
			start.gameObject.SetActive(false);
			Set(load, "finishedLoadingText", start.gameObject);

			// the tips: one of them, drawn at random, each time a load switches the screen's loading part on (RandLoading)
			GameObject tips = Make("LoadingTips", loading.transform);
			var tipLines = new List<GameObject>();
			for (int i = 0; i < loadingTips.Length; i++)
				tipLines.Add(Label("LoadingTip" + i, tips.transform, loadingTips[i], 0f, -450f).gameObject);
			Set(tips.AddComponent<RandLoading>(), "loadTextStr", tipLines);

			var map = new List<Vector3>();
			var screens = new List<GameObject>();
			for (int floor = 1; floor <= 6; floor++)
			{
				map.Add(new Vector3(-500f + 200f * (floor - 1), 200f, 0f));
				if (floor <= 5)
					screens.Add(Label("Floor" + floor + "Screen", screen.transform, "Floor " + floor, 0f, 300f).gameObject);
			}
			TweenPosition marker = Widget<UISprite>("HeroMarker", screen.transform, map[0].x, map[0].y, 40, 40).gameObject.AddComponent<TweenPosition>();
			marker.enabled = false;
			Set(load, "levelMap", map);
			Set(load, "asuraLevelPos", new List<TweenPosition> { marker });
			Set(load, "levelScreens", screens);

			UILabel next = Label("NextFloor", end.transform, "Next floor", 0f, -350f);
			next.gameObject.AddComponent<BoxCollider>();
			next.gameObject.AddComponent<UIButton>().onClick.Add(new EventDelegate(setUp, "StartCampaignSetUp", true));
		}

		static void LevelPopUp(Transform ui, GameSetUp setUp)
		{
			GameObject popUp = Make("LevelPopUp", ui, false);
			Label("LevelPopUpText", popUp.transform, "Descend to the next floor?", 0f, 100f);
			Set(setUp, "levelExit", popUp);
			Set(setUp, "levels", new List<LevelButton>
			{
				Button<LevelButton>("LevelPopUpYes", popUp.transform, 0, "Yes", -150f, 0f),
				Button<LevelButton>("LevelPopUpNo", popUp.transform, 1, "No", 150f, 0f),
			});
		}
	}
}
