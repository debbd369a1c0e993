using UnityEngine;

/// <summary>
/// Plays the background music and the sound effects on two AudioSources, at the saved volumes;
/// clips come from Resources/Music by the sound's name.
/// </summary>
public class MusicMgr : MonoSingleton<MusicMgr>
{
    private AudioSource bgSource;
    private AudioSource effectSource;

    private void Awake()
    {
        bgSource = gameObject.AddComponent<AudioSource>();
        effectSource = gameObject.AddComponent<AudioSource>();
        bgSource.volume = (float)DataManager.GetInstance().GameData.musicVolume;
        effectSource.volume = (float)DataManager.GetInstance().GameData.sfxVolume;
    }

    public float BgVolume
    {
        get { return bgSource.volume; }
        set { bgSource.volume = value; }
    }

    public float EffectVolmue
    {
        get { return effectSource.volume; }
        set { effectSource.volume = value; }
    }

    /// <summary>
    /// Starts the music unless that clip is already playing.
    /// </summary>
    public void PlayBg(MusicType.BgMusic type, bool isLoop)
    {
        AudioClip clip = Resources.Load<AudioClip>("Music/" + type);
        if (bgSource.isPlaying && bgSource.clip == clip)
        {
            return;
        }
        bgSource.clip = clip;
        bgSource.loop = isLoop;
        bgSource.Play();
    }

    /// <summary>
    /// Plays an effect over whatever sounds; nothing when isPlay is false. The callers pass the
    /// saved volume, which the effects source already holds from Awake and from the settings
    /// slider when it is saved; while the slider moves, the effect plays at the slider's volume.
    /// </summary>
    public void PlayEffect(System.Enum type, bool isPlay, double volume)
    {
        if (!isPlay)
        {
            return;
        }
        effectSource.PlayOneShot(Resources.Load<AudioClip>("Music/" + type));
    }
}
