// Scene "Asura", the pause menu as the scene file lays it out: the black fog behind it, the pause screen with its
// buttons (PauseButton ids: 0 resume, 1 settings, 3 save & quit, 4 quit to the menu, 5 quit to desktop) and restart
// (a button wired to UIManager.RestartMenu), its settings page (40 visual, 41 sound, 42 controls, 44 gameplay,
// 43 return), and the yes/no prompts of save & quit (9/6), quit to the menu (7/6) and quit to desktop (8/6). The
// main menu's saved run gets its lives (LivesAnimate) beside its floor, date, time and character.
using System.Collections.Generic;
using UnityEngine;

namespace Host
{
	static partial class Scenes
	{
		static void PauseScreens(Transform ui, UIManager manager, Settings settings, MainMenuUI menu)
		{
			var all = new List<OgreButton>();

			UIScreen fog = Screen("BlackFog", ui, false);
			Widget<UISprite>("Fog", fog.transform, 0f, 0f, 1920, 1080);
			Set(manager, "blackFog", fog);

			UIScreen pause = Screen("PauseScreen", ui, false);
			Set(manager, "pauseScreen", pause);
			GameObject main = Make("PauseMenu", pause.transform);
			Set(manager, "pauseMenu", main);
			string[] names = { "PauseResume", "PauseSettings", "PauseSaveQuit", "PauseQuitToMenu", "PauseQuitToDesktop" };
			string[] texts = { "Resume", "Settings", "Save & Quit", "Quit to Menu", "Quit to Desktop" };
			int[] ids = { 0, 1, 3, 4, 5 };
			for (int i = 0; i < names.Length; i++)
				all.Add(Button<PauseButton>(names[i], main.transform, ids[i], texts[i], 0f, 200f - 70f * i));
			all[0].defaultFocus = true;
			UILabel restart = Label("PauseRestart", main.transform, "Restart", 0f, 200f - 70f * names.Length);
			restart.gameObject.AddComponent<BoxCollider>();
			restart.gameObject.AddComponent<UIButton>().onClick.Add(new EventDelegate(manager, "RestartMenu"));

			GameObject page = Make("PauseSettingsMenu", pause.transform, false);
			Set(manager, "pauseSettingsMenu", page);
			names = new[] { "PauseVisual", "PauseSound", "PauseControls", "PauseGameplay", "PauseReturn" };
			texts = new[] { "Visual", "Sound", "Controls", "Gameplay", "Return" };
			ids = new[] { 40, 41, 42, 44, 43 };
			for (int i = 0; i < names.Length; i++)
				all.Add(Button<PauseButton>(names[i], page.transform, ids[i], texts[i], 0f, 200f - 70f * i));
			all[all.Count - names.Length].defaultFocus = true;

			Set(manager, "saveConfirm", PausePrompt("SaveQuitPrompt", ui, "Save and quit to the menu?", 9, all));
			Set(manager, "quitConfirm", PausePrompt("QuitPrompt", ui, "Quit to the menu? The run is lost.", 7, all));
			Set(manager, "qtdConfirm", PausePrompt("QuitToDesktopPrompt", ui, "Quit to desktop? The run is lost.", 8, all));
			Set(settings, "pauseButtons", all);

			Label("Lives", menu.transform.Find("PlayModeButtons/ContinueInfo"), "", 300f, 40f).gameObject.AddComponent<LivesAnimate>();
		}

		// a prompt over the pause menu: yes (its id) and no (6), left and right of each other (left and right step
		// between them)
		static UIScreen PausePrompt(string name, Transform parent, string question, int yes, List<OgreButton> all)
		{
			UIScreen prompt = Screen(name, parent, false);
			Label("Question", prompt.transform, question, 0f, 60f);
			PauseButton answer = Button<PauseButton>(name + "Yes", prompt.transform, yes, "Yes", -150f, 0f);
			PauseButton no = Button<PauseButton>(name + "No", prompt.transform, 6, "No", 150f, 0f);
			answer.defaultFocus = true;
			foreach (PauseButton b in new[] { answer, no })
			{
				Set(b, "left", answer);
				Set(b, "right", no);
			}
			all.Add(answer);
			all.Add(no);
			return prompt;
		}
	}
}
