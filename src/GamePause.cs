/*
 * Binds the pause panel's sliders to sound and music volume. Each change is applied to
 * SoundManager and GameManager and saved to the profile, and the resume button hands off to
 * UIInGameManager.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
public class GamePause : MonoBehaviour {
    public Slider     SliderSound;
    public Slider     SliderMusic;

    public void SetValueSlider()
    {
        if (SliderSound != null)
        {
            SliderSound.value = GameManager.Instance.SoundVolume;
        }
        if (SliderMusic != null)
        {
            SliderMusic.value = GameManager.Instance.MusicVolume;
        }
    }


	void Start () {
        // The sliders must be filled from GameManager first; otherwise SetVolumeSound would save
        // the slider's default over the stored sound setting. Music volume is not reapplied here.
        SetValueSlider();
        SetVolumeSound();
	}

    public void SetVolumeSound()
    {
        SoundManager.Instance.SetSoundVolume(SliderSound.value);
        GameManager.Instance.SoundVolume = SliderSound.value;

        Profile.Instance.Save("SoundSetting", SliderSound.value);
    }

    public void SetVolumeMusic()
    {
        SoundManager.Instance.SetMusicVolume(SliderMusic.value);
        GameManager.Instance.MusicVolume = SliderMusic.value;

        Profile.Instance.Save("MusicSetting", SliderMusic.value);
    }
    public void BtnResume()
    {
        SoundManager.Instance.PlayOnShoot(SoundType.Click);
        UIInGameManager.Instance.BtnResume();
    }
}
