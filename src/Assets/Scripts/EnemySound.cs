using UnityEngine;
using System.Collections.Generic;

[System.Serializable]
public class EnemySound
{
    [SerializeField]
    List<Sound> soundList;
    public void Reset ()
    {
        foreach (var item in soundList)
        {
            item.Stop();
        }

        soundList.Clear(); //forgot to clear list and it was created again and again
    }

    public void AddSoundFile (Sound _s)
    {
        if (_s != null)
        {
            soundList.Add(_s);
        }
    }

    /// <summary>
    /// No needed it at release.
    /// This is because pooling.
    /// The same sound file isn't the same if the sound file is the same. 
    /// It's random by pooling config.
    /// </summary>
    public bool IsSoundFilePlaying(SoundLibrary.SFX.Name _sfx)
    {
        foreach (var item in soundList)
        {
            if (item.IsPlaying(_sfx.ToString()))
            {
                return true;
            }
        }
        return false;
    }
}
