// Scene "Asura", its menus as the scene file lays them out: the UI camera, the profile picker, the main menu with
// its tabs, windows and prompts. Positions are screen pixels from the centre (NGUI's UI root); each button is a
// widget with a collider, so the mouse and the host's `click` reach it.
using System.Collections.Generic;
using UnityEngine;

namespace Host
{
	static partial class Scenes
	{
		/// <summary>
		/// Makes a child at (x, y) in the UI's pixel space and gives it a widget of type T, sized
		/// 200 by 40 unless told otherwise; labels, buttons and sprites all start here.
		/// </summary>
		static T Widget<T>(string name, Transform parent, float x, float y, int width = 200, int height = 40) where T : UIWidget
		{
			GameObject go = Make(name, parent);
			go.transform.localPosition = new Vector3(x, y, 0f);
			T widget = go.AddComponent<T>();
			widget.SetDimensions(width, height);
			return widget;
		}

		static UILabel Label(string name, Transform parent, string text, float x = 0f, float y = 0f)
		{
			// Every label takes the 200 by 40 default, so callers that need more room, such as
			// Button and the name field, resize it after this returns.
			UILabel label = Widget<UILabel>(name, parent, x, y);
			label.text = text;
			return label;
		}

		/// <summary>
		/// Fades the object's alpha from one value to the other over 0.25 seconds; the tween is
		/// returned switched off, so it plays only when something enables it. A TweenAlpha needs a
		/// UIRect to act on, so a bare object gets a plain UIWidget; a label already is one and
		/// gets nothing extra. Flashes pass (1, 0) and fade out, screens pass (0, 1) and fade in.
		/// </summary>
		static TweenAlpha Fade(GameObject go, float from, float to)
		{
			if (go.GetComponent<UIRect>() == null) go.AddComponent<UIWidget>();
			TweenAlpha fade = go.AddComponent<TweenAlpha>();
			fade.from = from;
			fade.to = to;
			fade.duration = 0.25f;
			fade.enabled = false;
			return fade;
		}

		// a button: its label is its widget, with a collider, and a selection mark
		static T Button<T>(string name, Transform parent, int id, string text, float x, float y) where T : OgreButton
		{
			// The label is widened to 240 by 50 before the collider and button go on, and the id
			// is what the owning menu reads to tell its buttons apart.
			UILabel label = Label(name, parent, text, x, y);
			label.SetDimensions(240, 50);
			label.gameObject.AddComponent<BoxCollider>();
			T button = label.gameObject.AddComponent<T>();
			button.buttonID = id;
			button.buttonLabel = label;
			button.buttonSelection = Make("Selection", label.transform, false);
			// Profiles sets left and right on the delete pop-up's two buttons after this call, so
			// those links replace what is put here.
			Placeholders.Empty(button, "transferControl", "transferControl2", "left", "right");
			return button;
		}

		static MainMenuButton MenuButton(string name, Transform parent, int id, string text, float y, MainMenuUI menu, List<MainMenuButton> all)
		{
			// Always centred at x = 0; Prompt moves its answers sideways afterwards. Adding to
			// `all` is what puts the button into the menu's buttonList.
			MainMenuButton button = Button<MainMenuButton>(name, parent, id, text, 0f, y);
			Set(button, "mainmenu", menu);
			all.Add(button);
			return button;
		}

		// a web link: it lights up under the mouse and opens its address when clicked
		static void Link<T>(string name, Transform parent, string address, float y) where T : OgreBehaviour
		{
			// The label's text is the link's own name, as in "Website" or "Community".
			UILabel label = Label(name, parent, name, 0f, y);
			label.gameObject.AddComponent<BoxCollider>();
			T link = label.gameObject.AddComponent<T>();
			Set(link, "link", address);
			// Only OpenMainMenuLink is given hover colours, red under the mouse and white
			// otherwise; any other link type gets just the label.
			if (link is OpenMainMenuLink)
			{
				Set(link, "hover", label);
				Set(link, "hoverColor", Color.red);
				Set(link, "defaultColor", Color.white);
			}
			else
				Set(link, "hover", label);
			// Each link, whatever its type, also gets a HoverHighLight with its own "Highlight"
			// child.
			HoverHighLight light = label.gameObject.AddComponent<HoverHighLight>();
			light.highlight = Make("Highlight", label.transform, false);
		}

		// the character screen: the four heroes (a locked one says so), previous / next / start / back
		static UIScreen Characters(Transform parent, MainMenuUI menu)
		{
			UIScreen screen = Screen("CharacterSelection", parent, false);
			CharacterSelection select = screen.gameObject.AddComponent<CharacterSelection>();
			Set(menu, "charSelect", select);
			Set(select, "mainMenu", menu);
			Set(select, "rotNode", Make("Pedestal", screen.transform).transform);
			Set(select, "flash", Fade(Make("Flash", screen.transform), 1f, 0f));
			Set(select, "screens", new List<GameObject> { Make("CharacterInfo", screen.transform) });
			var characters = new List<Character>();
			// The list keeps this order, so Warrior is the first entry and Mage the last.
			foreach (PlayerEnums.SkinType skin in new[] { PlayerEnums.SkinType.Warrior, PlayerEnums.SkinType.Ranger, PlayerEnums.SkinType.Paladin, PlayerEnums.SkinType.Mage })
			{
				GameObject go = Make(skin.ToString(), screen.transform, false);
				Character c = go.AddComponent<Character>();
				Set(c, "character", skin);
				Set(c, "despGo", Label(skin + "Description", go.transform, skin.ToString(), 0f, 200f).gameObject);
				Set(c, "unlockedGo", Make("Unlocked", go.transform));
				Set(c, "lockedGo", Make("Locked", go.transform));
				Set(c, "lockedState", Label(skin + "State", go.transform, "", 0f, -250f));
				Set(c, "bg", Make("Background", go.transform));
				characters.Add(c);
			}
			Set(select, "characters", characters);
			var buttons = new List<CharacterSelectionButton>();
			// Four parallel arrays are read by the same index, which is also the button id:
			// StartRun is 0 at (0, -300), PreviousCharacter is 1 at (-300, 0), NextCharacter is 2
			// at (300, 0) and CharacterBack is 3 at (0, -380). The loop runs to names.Length, so a
			// shorter x or y array throws.
			string[] names = { "StartRun", "PreviousCharacter", "NextCharacter", "CharacterBack" };
			float[] x = { 0f, -300f, 300f, 0f };
			float[] y = { -300f, 0f, 0f, -380f };
			for (int i = 0; i < names.Length; i++)
			{
				CharacterSelectionButton b = Button<CharacterSelectionButton>(names[i], screen.transform, i, names[i], x[i], y[i]);
				Set(b, "charSelect", select);
				buttons.Add(b);
			}
			// StartRun, the first one made, is the button focused by default.
			buttons[0].defaultFocus = true;
			Set(select, "buttons", buttons);
			return screen;
		}

		// a yes/no prompt, its answers by the ids the code gives them
		static UIScreen Prompt(string name, Transform parent, string question, int yes, int no, MainMenuUI menu, List<MainMenuButton> all)
		{
			UIScreen prompt = Screen(name, parent, false);
			Label("Question", prompt.transform, question, 0f, 60f);
			// Yes is moved to x = -150 and No to x = 150, because MenuButton always starts them at
			// the centre. NewGamePrompt and TutorialStartPrompt share 71 as their No id.
			MainMenuButton answer = MenuButton(name + "Yes", prompt.transform, yes, "Yes", 0f, menu, all);
			answer.defaultFocus = true;
			answer.transform.localPosition = new Vector3(-150f, 0f, 0f);
			MenuButton(name + "No", prompt.transform, no, "No", 0f, menu, all).transform.localPosition = new Vector3(150f, 0f, 0f);
			return prompt;
		}

		// a tab or window: it fades in and out as it opens and closes
		static UIScreen Screen(string name, Transform parent, bool open)
		{
			GameObject go = Make(name, parent, open);
			UIScreen screen = go.AddComponent<UIScreen>();
			// Each screen holds a single tween, a 0-to-1 fade on its own object.
			Set(screen, "tweens", new List<UITweener> { Fade(go, 0f, 1f) });
			return screen;
		}

		// the sound manager's players: pooled 3D sounds, 2D channels, the hero's voice, music and ambience
		static void Sounds(SFXHandler sfx)
		{
			var sounds = new List<Sound>();
			// Eight pooled 3D sounds, each with its own AudioSource, all remembering the sound
			// manager as the parent to return to.
			for (int i = 0; i < 8; i++)
			{
				GameObject go = Make("Sound" + i, sfx.transform);
				Sound sound = go.AddComponent<Sound>();
				Set(sound, "channel", go.AddComponent<AudioSource>());
				Set(sound, "soundTrans", go.transform);
				Set(sound, "defaultParent", sfx.transform);
				sounds.Add(sound);
			}
			var channels = new List<AudioSource>();
			// Four plain AudioSources serve as the 2D channels; they have no Sound component.
			for (int i = 0; i < 4; i++)
				channels.Add(Make("Channel" + i, sfx.transform).AddComponent<AudioSource>());
			Set(sfx, "sounds", sounds);
			Set(sfx, "channels", channels);
			Set(sfx, "voice", Make("Voice", sfx.transform).AddComponent<AudioSource>());
			Set(sfx, "music", Make("Music", sfx.transform).AddComponent<AudioSource>());
			Set(sfx, "ambience", Make("Ambience", sfx.transform).AddComponent<AudioSource>());
		}

		// the input manager's parts and its pop-ups: "keyboard" or "pad" detected, "press a key" while binding
		static void Controls(Transform ui, InputManager input, GameManager game)
		{
			// Both notes sit at the same spot, (0, -450), and start fully transparent, so they
			// appear only through their fades.
			UILabel keyboard = Label("KeyboardDetected", ui, "Keyboard", 0f, -450f);
			UILabel pad = Label("PadDetected", ui, "Pad", 0f, -450f);
			keyboard.alpha = 0f;
			pad.alpha = 0f;
			// the game holds still while the new scheme's note fades in (InputManager.ShowControlChangeUI), then goes on
			foreach (UILabel note in new[] { keyboard, pad })
			{
				TweenAlpha fade = Fade(note.gameObject, 0f, 1f);
				fade.onFinished.Add(new EventDelegate(game, "SlowMo", 1f));
				Set(input, note == keyboard ? "keyboardTween" : "joystickTween", fade);
			}
			UILabel keyboardWarning = Label("KeyboardWarning", ui, "Keyboard", 0f, -450f);
			UILabel padWarning = Label("PadWarning", ui, "Pad", 0f, -450f);
			keyboardWarning.alpha = 0f;
			padWarning.alpha = 0f;
			// InputDetection, InputAxis and InputProcess are made with new, not added as
			// components. The two warnings fade the other way, from 1 to 0.
			var detection = new InputDetection();
			Set(detection, "keyboardWarning", Fade(keyboardWarning.gameObject, 1f, 0f));
			Set(detection, "joystickWarning", Fade(padWarning.gameObject, 1f, 0f));
			Set(input, "inputDetect", detection);
			Set(input, "inputAxis", new InputAxis());
			Set(input, "inputProcess", new InputProcess());
			// The "Press a key" prompt is switched off at build time and handed to the input
			// manager to show.
			GameObject enterKey = Label("PressAKey", ui, "Press a key", 0f, 0f).gameObject;
			enterKey.SetActive(false);
			Set(input, "enterKey", enterKey);
		}

		// the camera rig: the main camera (tagged MainCamera) on an animated arm, the fog of war
		static void CameraRig(GameCam rig)
		{
			GameObject arm = Make("CameraArm", rig.transform);
			arm.AddComponent<Animation>();
			GameObject cam = Make("Main Camera", arm.transform);
			// Unity's Camera.main looks up the MainCamera tag, so this is the camera that lookup
			// returns.
			cam.tag = "MainCamera";
			Set(rig, "mainCam", cam.AddComponent<Camera>());
			Set(rig, "fogOfWar", Make("FogOfWar", rig.transform, false));
		}

		static void UICameraObject(Transform ui)
		{
			GameObject go = Make("UI Camera", ui);
			go.tag = "NGUIcam";
			Camera cam = go.AddComponent<Camera>();
			cam.orthographic = true;
			// Half the screen height in world units gives one unit per pixel, which matches the
			// pixel positions used throughout. For example, at 1080 pixels high the size is 540
			// and the view spans y from -540 to 540. The height is read once, at build time.
			// UnityEngine is written out because Scenes has its own Screen method.
			cam.orthographicSize = UnityEngine.Screen.height / 2f;
			go.AddComponent<UICamera>();
		}

		// the five profile slots, the name prompt, the delete pop-up and the "pick a profile" warning
		static void Profiles(Transform ui, PlayerProfile profile)
		{
			GameObject select = Make("ProfileSelect", ui, false);
			// in front of the main menu, out of its buttons' plane: the keys move between the slots only
			select.transform.localPosition = new Vector3(0f, 0f, -1000f);
			Set(profile, "profileSelect", select);
			GameObject backdrop = Make("ProfileBackdrop", select.transform);
			TweenPosition slide = backdrop.AddComponent<TweenPosition>();
			slide.enabled = false;
			Set(profile, "profileTween", slide);
			Set(profile, "profileAlpha", Fade(backdrop, 0f, 1f));
			Label("Title", select.transform, "Select a profile", 0f, 300f);

			var buttons = new List<ProfileButton>();
			// Slots are stacked 100 apart, from y = 200 for the first down to y = -200 for the
			// fifth. Their ids run from 0 to 4, while their codes run "Profile1" to "Profile5".
			for (int i = 0; i < 5; i++)
			{
				ProfileButton slot = Button<ProfileButton>("Profile" + (i + 1), select.transform, i, "Empty Slot", 0f, 200f - 100f * i);
				UILabel progression = Label("Progression", slot.transform, "0%", 200f, 0f);
				GameObject delete = Make("Delete" + (i + 1), slot.transform);
				delete.transform.localPosition = new Vector3(-200f, 0f, 0f);
				delete.AddComponent<UISprite>().SetDimensions(40, 40);
				delete.AddComponent<BoxCollider>();
				// Clicking the small icon calls ClickDelete on the slot it belongs to.
				delete.AddComponent<UIButton>().onClick.Add(new EventDelegate(slot, "ClickDelete"));
				Set(slot, "profileCode", "Profile" + (i + 1));
				Set(slot, "profileName", slot.buttonLabel);
				Set(slot, "progression", progression);
				Set(slot, "selectedProfile", Make("Selected", slot.transform, false));
				Set(slot, "profileBG", Widget<UISprite>("Background", slot.transform, 0f, 0f, 400, 80));
				Set(slot, "labelList", new List<UILabel> { slot.buttonLabel, progression });
				Set(slot, "flash", Fade(Make("Flash", slot.transform), 1f, 0f));
				Set(slot, "deleteIcon", delete);
				buttons.Add(slot);
			}
			buttons[0].defaultFocus = true;
			Set(profile, "profileButtons", buttons);

			GameObject prompt = Make("NamePrompt", select.transform, false);
			Label("Ask", prompt.transform, "Enter your name", 0f, 60f);
			UILabel typed = Label("Name", prompt.transform, "");
			typed.SetDimensions(300, 50);
			typed.gameObject.AddComponent<BoxCollider>();
			Set(profile, "namePrompt", prompt);
			Set(profile, "inputField", typed.gameObject.AddComponent<UIInput>());

			GameObject deletePopUp = Make("DeletePopUp", select.transform, false);
			Label("Ask", deletePopUp.transform, "Delete this profile?", 0f, 60f);
			ProfileDeleteButton yes = Button<ProfileDeleteButton>("DeleteYes", deletePopUp.transform, 10, "Yes", -150f, 0f);
			ProfileDeleteButton no = Button<ProfileDeleteButton>("DeleteNo", deletePopUp.transform, 11, "No", 150f, 0f);
			// Linking the two answers lets left and right move between Yes and No.
			Set(yes, "right", no);
			Set(no, "left", yes);
			Set(profile, "deletePopUp", deletePopUp);
			Set(profile, "profileDeleteButtons", new List<OgreButton> { yes, no });

			UILabel warning = Label("PickAProfile", select.transform, "Pick a profile first", 0f, -320f);
			// The warning starts invisible and fades in. The pad advice also starts invisible, but
			// its tween runs from 1 to 0.
			warning.alpha = 0f;
			Set(profile, "profileSelectPopUp", Fade(warning.gameObject, 0f, 1f));
			Set(profile, "pcInput", Label("KeyboardHints", select.transform, "Enter: pick", 0f, -380f).gameObject);
			Set(profile, "x360Input", Label("PadHints", select.transform, "A: pick", 0f, -380f).gameObject);
			UILabel advice = Label("XboxAdvice", ui, "A pad plays best", 0f, 0f);
			advice.alpha = 0f;
			Set(profile, "xboxRecommend", Fade(advice.gameObject, 1f, 0f));
		}

		// the main menu: its buttons by the ids the code gives them, the tabs they open and close, the windows
		static MainMenuUI MainMenu(Transform ui, MainMenuUI menu, PlayerProfile profile)
		{
			GameObject root = menu.gameObject;
			// The menu's own object is moved under the UI root and serves as the parent for
			// everything below.
			root.transform.parent = ui;
			Set(menu, "mainMenu", root);
			Set(menu, "mainMenuBG", Make("MainMenuBG", root.transform));
			Set(menu, "pName", Label("PlayerName", root.transform, "", 0f, 400f));
			var all = new List<MainMenuButton>();

			UIScreen main = Screen("MainMenuButtons", root.transform, true);
			Set(menu, "mainMenuButtons", main);
			MainMenuButton play = MenuButton("Play", main.transform, 0, "Play", 300f, menu, all);
			play.defaultFocus = true;
			// Names and ids are paired by index, and the ids are not in screen order: Profile 1,
			// Veda 2, Shastra 6, Aukaad 7, Settings 3, Leaderboards 5, Credits 14, Quit 4. Each
			// button sits at y = 230 - 70i, from Profile at 230 down to Quit at -260, beneath Play
			// at 300.
			string[] names = { "Profile", "Veda", "Shastra", "Aukaad", "Settings", "Leaderboards", "Credits", "Quit" };
			int[] ids = { 1, 2, 6, 7, 3, 5, 14, 4 };
			for (int i = 0; i < names.Length; i++)
				MenuButton(names[i], main.transform, ids[i], names[i], 230f - 70f * i, menu, all);

			// The patch notes panel sits to the right at x = 600, a 400 by 600 widget with a
			// collider, and its PatchLog is given a scroll bar.
			GameObject patch = Make("PatchLog", main.transform);
			patch.transform.localPosition = new Vector3(600f, 0f, 0f);
			patch.AddComponent<UIWidget>().SetDimensions(400, 600);
			patch.AddComponent<BoxCollider>();
			Label("Notes", patch.transform, "Patch notes: the temples of the Deva, Hathira, Vanara and Naga await.");
			Set(patch.AddComponent<PatchLog>(), "scroll", Make("PatchScroll", patch.transform).AddComponent<UIScrollBar>());

			// The "Press any key" label carries ClickControl together with its own fade-in.
			UILabel anyKey = Label("PressAnyKey", root.transform, "Press any key", 0f, -400f);
			Set(anyKey.gameObject.AddComponent<ClickControl>(), "alphaTween", Fade(anyKey.gameObject, 0f, 1f));
			Link<OpenMainMenuLink>("Website", main.transform, "https://www.ogreheadstudio.com", -600f);
			Link<OpenLink>("Community", main.transform, "https://steamcommunity.com/app/asura", -650f);

			UIScreen playMode = Screen("PlayModeButtons", root.transform, false);
			Set(menu, "playModeButtons", playMode);
			// The play tab's ids run 20 to 23. Continue alone is flagged with enableCheck.
			MainMenuButton cont = MenuButton("Continue", playMode.transform, 20, "Continue", 200f, menu, all);
			Set(cont, "enableCheck", true);
			MenuButton("NewGame", playMode.transform, 21, "New Game", 130f, menu, all).defaultFocus = true;
			MenuButton("Tutorial", playMode.transform, 22, "Tutorial", 60f, menu, all);
			MenuButton("PlayBack", playMode.transform, 23, "Back", -10f, menu, all);
			// the Continue panel's labels; what fills them stays on while a run hides the menu, so that it hears the return
			// to the menu (OgreBehaviour hears it while on) and names the run just saved
			Transform info = Make("ContinueInfo", playMode.transform).transform;
			Continue continueObj = Make("SavedRun", ui).AddComponent<Continue>();
			Set(continueObj, "levelLabel", Label("Level", info, "", 300f, 200f));
			Set(continueObj, "dateLabel", Label("Date", info, "", 300f, 160f));
			Set(continueObj, "timeLabel", Label("Time", info, "", 300f, 120f));
			Set(continueObj, "nameLabel", Label("Character", info, "", 300f, 80f));
			Set(profile, "continueObj", continueObj);

			UIScreen difficulty = Screen("DifficultyTab", root.transform, false);
			Set(menu, "difficultyTab", difficulty);
			// The difficulty ids are 60, 61 and 63, with 62 for Back. RogueLike and DemonLike
			// carry the rogueUnlock and demonUnlock flags.
			MenuButton("NoobLike", difficulty.transform, 60, "NoobLike", 200f, menu, all).defaultFocus = true;
			Set(MenuButton("RogueLike", difficulty.transform, 61, "RogueLike", 130f, menu, all), "rogueUnlock", true);
			Set(MenuButton("DemonLike", difficulty.transform, 63, "DemonLike", 60f, menu, all), "demonUnlock", true);
			MenuButton("DifficultyBack", difficulty.transform, 62, "Back", -10f, menu, all);

			UIScreen settings = Screen("SettingsMenuButtons", root.transform, false);
			Set(menu, "settingsMenuButtons", settings);
			// Settings uses ids 10, 11, 12, 15 and 13. The profile delete buttons also use 10 and
			// 11, but they live in their own list, profileDeleteButtons.
			MenuButton("Visual", settings.transform, 10, "Visual", 200f, menu, all).defaultFocus = true;
			MenuButton("Controls", settings.transform, 11, "Controls", 130f, menu, all);
			MenuButton("Sound", settings.transform, 12, "Sound", 60f, menu, all);
			MenuButton("Gameplay", settings.transform, 15, "Gameplay", -10f, menu, all);
			MenuButton("SettingsBack", settings.transform, 13, "Return", -80f, menu, all);

			UIScreen controls = Screen("ControlModeButtons", root.transform, false);
			Set(menu, "controlModeButtons", controls);
			// The control tab's ids are 30, 32 and 33. The keyboard button carries the Keyboard
			// input source and the pad button the detectController flag.
			MainMenuButton keyboard = MenuButton("KeyboardControls", controls.transform, 30, "Keyboard", 200f, menu, all);
			keyboard.defaultFocus = true;
			Set(keyboard, "inputDetect", InputSources.InputSource.Keyboard);
			Set(MenuButton("PadControls", controls.transform, 32, "Pad", 130f, menu, all), "detectController", true);
			MenuButton("ControlsBack", controls.transform, 33, "Back", 60f, menu, all);
			// The three layout labels overlap at (400, 0), and ControlsUI holds them as its pc,
			// xbox360 and ps3 parts.
			ControlsUI layouts = controls.gameObject.AddComponent<ControlsUI>();
			Set(layouts, "pc", Label("KeyboardLayout", controls.transform, "Keyboard and mouse", 400f, 0f).gameObject);
			Set(layouts, "xbox360", Label("XboxLayout", controls.transform, "Xbox pad", 400f, 0f).gameObject);
			Set(layouts, "ps3", Label("PlayStationLayout", controls.transform, "PlayStation pad", 400f, 0f).gameObject);

			UIScreen boards = Screen("LeaderboardsButtons", root.transform, false);
			Set(menu, "leaderboardsButtons", boards);
			// The leaderboard ids are 81, 82 and 84.
			MenuButton("BestTime", boards.transform, 81, "Best Time", 200f, menu, all).defaultFocus = true;
			MenuButton("LevelScore", boards.transform, 82, "Level Score", 130f, menu, all);
			MenuButton("BoardsBack", boards.transform, 84, "Back", 60f, menu, all);

			UIScreen veda = Screen("Veda", root.transform, false);
			Set(menu, "veda", veda);
			Label("Lore", veda.transform, "Veda: the asuras rise against the devas of the temples.", 0f, 200f);
			Set(veda.gameObject.AddComponent<Veda>(), "scroll", Make("VedaScroll", veda.transform).AddComponent<UIScrollBar>());
			// ScrollJoy is pointed at a separate VedaView object that holds the UIScrollView.
			Make("VedaPages", veda.transform).AddComponent<ScrollJoy>().scrollView = Make("VedaView", veda.transform).AddComponent<UIScrollView>();
			MenuButton("VedaBack", veda.transform, 43, "Back", -300f, menu, all).defaultFocus = true;

			// Credits is a plain object rather than a UIScreen. It carries its own fade, and its
			// roll node is given a maxY of 2000.
			GameObject credits = Make("Credits", root.transform, false);
			Label("Names", credits.transform, "Asura, made by Ogre Head Studio");
			Credits roll = credits.AddComponent<Credits>();
			Set(roll, "node", Make("Roll", credits.transform).transform);
			Set(roll, "maxY", 2000f);
			Set(roll, "fade", Fade(credits, 0f, 1f));
			Set(menu, "credits", credits);

			Set(menu, "aukaad", Screen("Aukaad", root.transform, false));
			Set(menu, "runeCodex", Screen("Shastra", root.transform, false));
			// The character screen's buttons are CharacterSelectionButtons, so none of them goes
			// into `all`.
			Set(menu, "characterSelection", Characters(root.transform, menu));
			// Each prompt adds its two answers to `all`, so buttonList must be set only after
			// every prompt has been built.
			Set(menu, "newGamePrompt", Prompt("NewGamePrompt", root.transform, "Start a new run? The saved one ends.", 70, 71, menu, all));
			Set(menu, "tutorialPrompt", Prompt("TutorialStartPrompt", root.transform, "Play the tutorial?", 72, 71, menu, all));
			Set(menu, "tutorialConfirm", Prompt("TutorialPrompt", root.transform, "Play the tutorial first?", 24, 26, menu, all));
			Set(menu, "tutorialConfirmAgain", Prompt("TutorialConfirmPrompt", root.transform, "Sure? It teaches the basics.", 25, 27, menu, all));
			Set(menu, "buttonList", all);
			return menu;
		}
	}
}
