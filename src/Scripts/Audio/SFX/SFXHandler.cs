using System.Collections.Generic;
using UnityEngine;

// The game's sound manager. A sound is played by its name (a SoundLibrary.SFX.Name, or a name built from one as
// EnemySFX and PlayerSFX build them): 3D sounds at a place or on a transform through the pooled Sound objects, 2D
// sounds on its channels, the hero's voice on a channel of its own, music and ambience on theirs. A clip is made once
// per name and kept (CheckForPooledSound). Volumes are the profile's: SFXVolume for sounds and ambience, BGMVolume
// for music.
public class SFXHandler : OgreBehaviour
{
	public static SFXHandler sfx;

	// the sound files aren't part of the game's code: a clip is a blank one of a second, named as asked
	private const int Frequency = 44100;

	[Header("3D Sounds")]
	[SerializeField]
	private List<Sound> sounds;

	[Header("2D Channels")]
	[SerializeField]
	private List<AudioSource> channels;
	[SerializeField]
	private AudioSource voice;

	[Header("Music")]
	[SerializeField]
	private AudioSource music;
	[SerializeField]
	private AudioSource ambience;
	[SerializeField]
	private string menuTheme = "MainMenuTheme";
	[SerializeField]
	private string inGameTheme = "InGameTheme";
	[SerializeField]
	private string bossTheme = "BossTheme";
	[SerializeField]
	private string ambienceLoop = "TempleAmbience";
	[SerializeField]
	private float fadeTime = 2f;

	private Dictionary<string, AudioClip> clips = new Dictionary<string, AudioClip>();
	private int nextSound;
	private int nextChannel;

	// the music's own level (0 to 1, times BGMVolume) and where it fades to, in level a second
	private float musicLevel;
	private float musicDest;
	private float musicFade = 1f;

	void Awake()
	{
		sfx = this;
	}

	public override void Update()
	{
		float dt = Time.unscaledDeltaTime;
		musicLevel = Mathf.MoveTowards(musicLevel, musicDest, dt * musicFade);
		music.volume = musicLevel * GameSave.LoadFloatData(GameSave.DataType.BGMVolume);
		if (musicLevel <= 0f && musicDest <= 0f && music.isPlaying)
			music.Stop();
		ambience.volume = GetSFXVolume();
	}

	// back to the menu: what the run played stops, the menu's music plays
	public override void MainMenuBehaviour()
	{
		foreach (Sound s in sounds)
			s.Stop();
		foreach (AudioSource channel in channels)
			channel.Stop();
		voice.Stop();
		StopAmbience();
		MenuBGM();
	}

	#region Clips
	public AudioClip CheckForPooledSound(string soundName)
	{
		AudioClip clip;
		if (!clips.TryGetValue(soundName, out clip))
		{
			clip = AudioClip.Create(soundName, Frequency, 1, Frequency, false);
			clips.Add(soundName, clip);
		}
		return clip;
	}

	public float GetSFXVolume()
	{
		return GameSave.LoadFloatData(GameSave.DataType.SFXVolume);
	}
	#endregion

	#region 3D Sounds
	public Sound PlaySound(SoundLibrary.SFX.Name soundName, Vector3 pos, bool loop, float vol = 1f, float pitch = 1f)
	{
		return PlaySound(soundName.ToString(), pos, loop, vol, pitch);
	}

	public Sound PlaySound(string soundName, Vector3 pos, bool loop, float vol = 1f, float pitch = 1f)
	{
		Sound s = FreeSound();
		s.Play(soundName, pos, loop, vol * GetSFXVolume(), false, pitch);
		return s;
	}

	// the sound follows the transform
	public Sound PlaySound(SoundLibrary.SFX.Name soundName, Transform t, bool loop, float vol = 1f, float pitch = 1f)
	{
		Sound s = FreeSound();
		s.Play(soundName.ToString(), t, loop, vol * GetSFXVolume(), false, pitch);
		return s;
	}

	// plays unless the sound is playing already
	public void PlayOnlyOneSound(SoundLibrary.SFX.Name soundName, Vector3 pos, bool loop, float vol)
	{
		foreach (Sound s in sounds)
		{
			if (s.IsPlaying(soundName.ToString()) && s.IsAudioPlaying())
				return;
		}
		PlaySound(soundName, pos, loop, vol);
	}

	// the next pooled sound that is silent; when all play, the next one in turn is cut off
	private Sound FreeSound()
	{
		for (int i = 0; i < sounds.Count; i++)
		{
			nextSound = (nextSound + 1) % sounds.Count;
			if (!sounds[nextSound].IsAudioPlaying())
				return sounds[nextSound];
		}
		nextSound = (nextSound + 1) % sounds.Count;
		return sounds[nextSound];
	}
	#endregion

	#region 2D Sounds
	public void Play(SoundLibrary.SFX.Name soundName, bool loop = false, bool checkIfPlaying = false, float vol = 1f, float pitch = 1f)
	{
		Play(soundName.ToString(), loop, checkIfPlaying, vol, pitch);
	}

	// checkIfPlaying: nothing happens while the sound is playing on a channel
	public void Play(string soundName, bool loop, bool checkIfPlaying, float vol, float pitch)
	{
		if (checkIfPlaying && Playing2D(soundName) != null)
			return;
		AudioSource channel = FreeChannel();
		channel.clip = CheckForPooledSound(soundName);
		channel.loop = loop;
		channel.volume = vol * GetSFXVolume();
		channel.pitch = pitch;
		channel.Play();
	}

	// the hero's voice: one line at a time; force cuts the line that plays
	public void AsuraVO(string soundName, bool force)
	{
		if (voice.isPlaying && !force)
			return;
		voice.clip = CheckForPooledSound(soundName);
		voice.loop = false;
		voice.volume = GetSFXVolume();
		voice.pitch = 1f;
		voice.Play();
	}

	// stops the sound wherever it plays
	public void StopChannel(SoundLibrary.SFX.Name soundName)
	{
		foreach (Sound s in sounds)
			s.StopChannel(soundName);
		Stop2DChannel(soundName);
	}

	public void Stop2DChannel(SoundLibrary.SFX.Name soundName)
	{
		AudioSource channel;
		while ((channel = Playing2D(soundName.ToString())) != null)
			channel.Stop();
	}

	private AudioSource Playing2D(string soundName)
	{
		foreach (AudioSource channel in channels)
		{
			if (channel.isPlaying && channel.clip != null && channel.clip.name == soundName)
				return channel;
		}
		return null;
	}

	private AudioSource FreeChannel()
	{
		for (int i = 0; i < channels.Count; i++)
		{
			nextChannel = (nextChannel + 1) % channels.Count;
			if (!channels[nextChannel].isPlaying)
				return channels[nextChannel];
		}
		nextChannel = (nextChannel + 1) % channels.Count;
		return channels[nextChannel];
	}
	#endregion

	#region Music
	public void MenuBGM()
	{
		PlayMusic(menuTheme, fadeTime);
	}

	public void StartInGameBGM()
	{
		PlayMusic(inGameTheme, fadeTime);
	}

	public void StartBossBGM(float fadeIn)
	{
		PlayMusic(bossTheme, fadeIn);
	}

	// the music dies away over the fade time and stops
	public void FadeOut()
	{
		musicDest = 0f;
		musicFade = 1f / fadeTime;
	}

	private void PlayMusic(string theme, float fadeIn)
	{
		if (!music.isPlaying || music.clip == null || music.clip.name != theme)
		{
			music.clip = CheckForPooledSound(theme);
			music.loop = true;
			musicLevel = 0f;
			music.volume = 0f;
			music.Play();
		}
		musicDest = 1f;
		musicFade = fadeIn > 0f ? 1f / fadeIn : 1000f;
	}

	public void StartAmbience()
	{
		ambience.clip = CheckForPooledSound(ambienceLoop);
		ambience.loop = true;
		ambience.volume = GetSFXVolume();
		ambience.Play();
	}

	public void StopAmbience()
	{
		ambience.Stop();
	}
	#endregion
}
