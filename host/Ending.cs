// Scene "Asura", what the final boss's death shows: the end dialogue (DialogueManager's game-finish boxes, over
// Hasirama's head on his background (BossEndDialogBox) and the hero's, typed out and passed on by any key; at the third
// the boss gets up, at the fifth he points), after which the risen bosses' ultimates fell the hero and the end screen's
// "game finished" page follows; and the true ending (CutSceneCamera's game end): the ending movie (PlayMovie) that
// brings up the end screen's "game won" page when it has played or, in hack mode, when Space skips it. The final boss's
// room holds the first ending's set pieces (FirstEnding): the four bosses the hero beat, who rise as Hasirama gets up
// and cast their ultimates at the hero when the talk ends.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Host
{
	static partial class Scenes
	{
		// the end dialogue, Hasirama's lines and the hero's answers in turn
		static readonly string[] endLines =
		{
			"Enough... the demon has won.",
			"Your gods are gone, Hasirama.",
			"Gone? Rise, fallen ones. Rise and end him.",
			"I cut them down once. I will again.",
			"Look around you, demon. This is your grave.",
			"Then let it come.",
		};

		static void Ending(Transform ui, Dictionary<Type, Component> made)
		{
			Transform boxes = Make("EndDialogues", ui).transform;
			GameObject background = Widget<UISprite>("HasiramaEndDialogBackground", boxes, 0f, 0f, 700, 120).gameObject;
			background.SetActive(false);
			var dialogs = new List<DialogBox>();
			for (int i = 0; i < endLines.Length; i++)
				dialogs.Add(i % 2 == 0 ? Dialog("HasiramaEndDialog" + i, boxes, endLines[i], false, background) : Dialog("HeroEndDialog" + i, boxes, endLines[i], true));
			Set(made[typeof(DialogueManager)], "gameFinishDialogs", dialogs);

			GameObject end = Make("EndingMovie", ui, false);
			PlayMovie movie = end.AddComponent<PlayMovie>();
			var clip = new MovieTexture { name = "Ending", duration = 77f };
			AudioSource audio = end.AddComponent<AudioSource>();
			audio.clip = new AudioClip { name = "Ending", length = clip.duration };
			Set(movie, "texture", end.AddComponent<UITexture>());
			Set(movie, "movie", clip);
			Set(movie, "flash", Fade(Make("Flash", end.transform), 1f, 0f));
			Set(movie, "audioFile", audio);
			Set(made[typeof(CutSceneCamera)], "gameEnd", end);

			// the risen bosses' ultimates: each bursts on the hero (a hit of the cut scene, Player.CutSceneHit; the fourth
			// fells him), and the screen fades to the end screen's "game finished" page a moment after the last (the built
			// prefab is kept for the program's run, so it calls on the hero and fade of the scene it was first loaded in)
			TweenAlpha finish = Fade(Make("GameFinishFade", ui), 0f, 1f);
			finish.duration = 3f;
			finish.onFinished.Add(new EventDelegate((EndScreenUI)made[typeof(EndScreenUI)], "OpenGameFinished", true));
			foreach (var ulti in new[] { ObjectPooler.PrefabName.ElephantBossUlti, ObjectPooler.PrefabName.LomashUlti,
				ObjectPooler.PrefabName.MonkeyBossUlti, ObjectPooler.PrefabName.NagaBossUlti })
			{
				string name = ulti.ToString();
				Prefabs.builders[name] = () =>
				{
					GameObject go = new GameObject(name);
					TweenAlpha burst = Fade(go, 1f, 0f);
					burst.duration = 1f;
					burst.enabled = true;
					burst.onFinished.Add(new EventDelegate(Player.player, "CutSceneHit"));
					burst.onFinished.Add(new EventDelegate(finish, "ResetToBeginning"));
					burst.onFinished.Add(new EventDelegate(finish, "PlayForward"));
					return go;
				};
			}
		}

		// the risen bosses: each his entry (its particle and cry), his stance and his ultimate, whose event casts it
		static readonly string[][] setPieces =
		{
			new[] { "ElephantBoss", "SpawnTaunt 2.5: .3 EntryParticle, .5 HathiraEntranceSFX", "Ulti 2.0: 1.0 ElephantParticle" },
			new[] { "Lomash", "SpawnTaunt 2.5: .3 EntryParticle, .5 DevaEntranceSFX", "Ulti 2.0: 1.0 LomashParticle" },
			new[] { "MonkeyBoss", "SpawnTaunt 2.5: .3 EntryParticle, .5 BodyThud, 1.0 Cry", "Ulti 2.0: 1.0 MonkeyBossParticle" },
			new[] { "NagaBoss", "SpawnTaunt 2.5: .3 EntryParticle", "Ulti 2.0: 1.0 NagaBossParticle" },
		};

		static void FinalSetPieces(Transform room, PathNode node)
		{
			GameObject ending = Make("FirstEnding", room, false);
			var pieces = new List<CutSceneEnemy>();
			for (int i = 0; i < setPieces.Length; i++)
			{
				GameObject go = Make(setPieces[i][0], ending.transform);
				go.transform.localPosition = new Vector3(-15f + 10f * i, 0f, 50f);
				Animation anim = go.AddComponent<Animation>();
				AddClip(anim, setPieces[i][1]);
				AddClip(anim, "Idle 2 loop");
				AddClip(anim, setPieces[i][2]);
				CutSceneEnemy piece = go.AddComponent<CutSceneEnemy>();
				Set(piece, "spawnAnimStr", "SpawnTaunt");
				Set(piece, "ultiStr", new List<string> { "Ulti" });
				Set(piece, "pos", Make("UltiPoint", go.transform).transform);
				Set(piece, "oneShot", Make("UltiFlash", go.transform).AddComponent<ParticleSystem>());
				Set(piece, "entranceParticle", Make("EntryParticle", go.transform).AddComponent<ParticleSystem>());
				pieces.Add(piece);
			}
			Set(ending.AddComponent<FirstEnding>(), "setPiece", pieces);
			Set(node, "end", ending.GetComponent<FirstEnding>());
		}
	}
}
