using UnityEngine;

/// <summary>
/// Saved progress, kept in PlayerPrefs under the keys that the callers save.
/// </summary>
public class Profile : TSingleton<Profile>
{
    public int Gem { get; set; }
    public int Life { get; set; }
    public float SoundVolume { get; set; }
    public float MusicVolume { get; set; }
    public int LevelBomb { get; set; }
    public int LevelFireBomb { get; set; }
    public int LevelRemoteBomb { get; set; }
    public int SpeedLevel { get; set; }
    public int LevelTime { get; set; }
    public int UnlockMap { get; set; }
    public int[] ListMap { get; set; }
    public bool IsRemovedAds { get; set; }

    /// <summary>
    /// Reads every value, with its default where nothing was saved; ListMap holds the stars of each
    /// map, 0 for a map never completed.
    /// </summary>
    public void Load()
    {
        Gem = PlayerPrefs.GetInt("Gem", GameConfig.PICKUP_GEM_DEFAULT);
        Life = PlayerPrefs.GetInt("Life", GameConfig.PICKUP_LIFE_DEFAULT);
        SoundVolume = PlayerPrefs.GetFloat("SoundSetting", GameConfig.PICKUP_SOUND_DEFAULT);
        MusicVolume = PlayerPrefs.GetFloat("MusicSetting", GameConfig.PICKUP_MUSIC_DEFAULT);
        LevelBomb = PlayerPrefs.GetInt("LevelBomb", GameConfig.PICKUP_BOMB_DEFAULT);
        LevelFireBomb = PlayerPrefs.GetInt("LevelFireBomb", 1);
        LevelRemoteBomb = PlayerPrefs.GetInt("LevelRemoteBomb", 1);
        SpeedLevel = PlayerPrefs.GetInt("SpeedLevel", 1);
        LevelTime = PlayerPrefs.GetInt("LevelTime", 1);
        UnlockMap = PlayerPrefs.GetInt("UnlockMap", 1);
        ListMap = new int[GameConfig.MAX_MAP];
        for (int i = 0; i < GameConfig.MAX_MAP; i++)
        {
            ListMap[i] = PlayerPrefs.GetInt("ListMap" + i, 0);
        }
        IsRemovedAds = PlayerPrefs.GetInt("IsRemovedAds", 0) == 1;
    }

    public void Save(string key, int value)
    {
        PlayerPrefs.SetInt(key, value);
        PlayerPrefs.Save();
    }

    public void Save(string key, float value)
    {
        PlayerPrefs.SetFloat(key, value);
        PlayerPrefs.Save();
    }

    /// <summary>
    /// Wipes everything saved, so the defaults are back both here and in PlayerPrefs.
    /// </summary>
    public void ResetAll()
    {
        PlayerPrefs.DeleteAll();
        PlayerPrefs.Save();
        Load();
    }
}
