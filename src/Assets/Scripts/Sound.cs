using UnityEngine;
using TelriTor;

public class Sound : OgreBehaviour
{
    [Header ("Audio Sources")]
    [SerializeField]
    AudioSource channel;
    [SerializeField]
    Transform soundTrans;
    [SerializeField]
    Transform defaultParent;
    public void Play(SoundLibrary.SFX.Name _soundFileName, Vector3 pos, bool _isLoop = false, float _vol = 1, 
		bool _checkIfPlaying = false, float _pitch = 1)
	{
		Play(_soundFileName.ToString(), pos, _isLoop, _vol, _checkIfPlaying, _pitch);
	}

    public void Play(SoundLibrary.SFX.Name _soundFileName, Transform pos, bool _isLoop = false, float _vol = 1,
		bool _checkIfPlaying = false, float _pitch = 1)
    {
        Play(_soundFileName.ToString(), pos, _isLoop, _vol, _checkIfPlaying, _pitch);
    }

    public void Play(string _soundFileName, Vector3 pos, bool _isLoop = false, float _vol = 1, bool _checkIfPlaying = false, float _pitch = 1)
	{
        if(pos.y <= 1)
        {
            pos.y = 1;
        }
        soundTrans.parent = defaultParent; //when played by trigger, the trigger gets disabled, disabling the channel we wanted to play on
        soundTrans.position = pos;
        channel.clip = SFXHandler.sfx.CheckForPooledSound(_soundFileName);
        channel.loop = _isLoop;
		channel.volume = _vol;
        channel.pitch = _pitch;
        channel.Play();
	}

    public void Play(string _soundFileName, Transform pos, bool _isLoop = false, float _vol = 1, bool _checkIfPlaying = false, float _pitch = 1)
    {
        soundTrans.parent = pos;
        soundTrans.localPosition = Vector3.zero;
        channel.clip = SFXHandler.sfx.CheckForPooledSound(_soundFileName.ToString());
        channel.loop = _isLoop;
        channel.volume = _vol;
        channel.pitch = _pitch;
        channel.Play();
    }

	/// <summary>
	/// The _checkIfPlaying isn't used anymore.
	/// Not needed in release.
	/// No need to checkclip anymore.
	/// Each section has its own Audiosource.
	/// If audio doesn't fit the audiosource, then make a new one.
	/// It's not faster.
	/// </summary>
	/// <returns><c>true</c>, if playing was ised, <c>false</c> otherwise.</returns>
	/// <param name="filename">Filename.</param>
	public bool IsPlaying(string filename) //global variable is caleld when channel is streaming on other chip, will cause error
    {
        if (channel.clip != null && filename.ToString().Equals(channel.clip.name))
        {
            return true;
        }
        return false;
    }

    public void StopChannel(string filename)
    {
        if (channel.clip != null && filename.ToString().Equals(channel.clip.name))
        {
            channel.Stop();
        }
    }

    public void StopChannel (SoundLibrary.SFX.Name filename)
    {
        StopChannel (filename.ToString());
    }

    public void ForceStop()
    {
        channel.Stop();
    }

	public void Stop()
	{
        channel.Stop();
	}

	public bool IsAudioPlaying()
	{
		return channel.isPlaying;
	}
}
