using UnityEngine;

public class SoundManager : MonoBehaviour
{
    public static SoundManager Instance;
    public AudioSource MusicSource;
    public AudioSource SoundSource;
    /// <summary>
    /// One clip for each SoundType, in the enum's order.
    /// </summary>
    public AudioClip[] Clips;

    void Awake()
    {
        Instance = this;
        DontDestroyOnLoad(gameObject);
    }

    void Start()
    {
        // GameManager.Init has loaded the profile by now, so the music starts at the saved volume.
        SetSoundVolume(Profile.Instance.SoundVolume);
        SetMusicVolume(Profile.Instance.MusicVolume);
        MusicSource.Play();
    }

    public void PlayOnShoot(SoundType type)
    {
        SoundSource.PlayOneShot(Clips[(int)type]);
    }

    public void PauseMusic()
    {
        MusicSource.Pause();
    }

    public void ResumeMusic()
    {
        MusicSource.UnPause();
    }

    public void StopMusic()
    {
        MusicSource.Stop();
    }

    public void SetSoundVolume(float volume)
    {
        SoundSource.volume = volume;
    }

    public void SetMusicVolume(float volume)
    {
        MusicSource.volume = volume;
    }
}
