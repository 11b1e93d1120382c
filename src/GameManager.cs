/*
 * Keeps one persistent GameManager across scenes and copies the saved profile into runtime fields
 * such as gems, life, time and volumes when Init runs from Awake. It also owns pause state, tied
 * to Time.timeScale and music, a freeze countdown, and the weighted roll that decides which pickup
 * a destroyed box leaves.
 */
using System.Collections.Generic;
using UnityEngine;

public class GameManager : MonoBehaviour
{
    [HideInInspector]
    public int Gem { get; set; }
    [HideInInspector]
    public int CurrentMap { get; set; }
    [HideInInspector]
    public int CurrentMapUnlock { get; set; }
    [HideInInspector]
    public int[] ListMap { get; set; }
    [HideInInspector]
    public bool IsRemovedAds { get; set; }
    public bool cheat;
    public bool resetGame;
    [HideInInspector]
    public float TimeMap { get; set; }
    [HideInInspector]
    public int Life { get; set; }
    [HideInInspector]
    public float SoundVolume { get; set; }
    [HideInInspector]
    public float MusicVolume { get; set; }
    public int NumberEnemy { get; set; }

    [HideInInspector]
    public Dictionary<ItemUpgradeType, int> levelItems;
    [HideInInspector]
	public List<GameObject> listEnemies;
	private static GameManager m_Instance = null;
    [HideInInspector]
	public PlayerController mainPlayer;
    [HideInInspector]
	float[] m_SpawnWithRatio;

    public LayerMask layerBoxWallPlayer;
    public LayerMask layerEnemy;
    public LayerMask layerBomb;
    public LayerMask layerFirePlayer;
    public LayerMask layerFireBoss;
    public LayerMask layerPlayer;

	/// <summary>
	/// Lazy lookup for callers that run before Awake; it finds the scene's GameManager and marks it
	/// to survive scene loads.
	/// </summary>
	public static GameManager Instance
	{
		get
		{
			if(m_Instance == null)
			{
				m_Instance = FindObjectOfType(typeof(GameManager)) as GameManager;
				DontDestroyOnLoad(m_Instance.gameObject);
			}
            
			return m_Instance;
		}
	}

	/// <summary>
	/// Weights per pickup index, summing to 100: index 0 keeps the default 0 and so is never
	/// rolled, index 1 has 75, and indices 2 to 6 have 5 each.
	/// </summary>
	void InitPickUpRatio()
	{
		m_SpawnWithRatio = new float[7]; 
		m_SpawnWithRatio[1] = 75f;
		m_SpawnWithRatio[2] = 5f;
		m_SpawnWithRatio[3] = 5f;
		m_SpawnWithRatio[4] = 5f;
		m_SpawnWithRatio[5] = 5f;
		m_SpawnWithRatio[6] = 5f;
	}

    public float timeFreeze;

    void Freeze()
    {
        // Counts down with Time.deltaTime, which is 0 while IsPause holds timeScale at 0, so a
        // freeze does not run out during a pause.
        if(timeFreeze > 0)
        {
            timeFreeze -= Time.deltaTime;
        }
    }


    void Update()
    {
        Freeze();
    }

	/// <summary>
	/// Subtracts each weight from the roll until the remainder falls below one. A roll of 80 passes
	/// index 1 (not below 75, leaving 5), passes index 2 (not below 5, leaving 0) and returns 3; a
	/// roll equal to the total falls through to the last index.
	/// </summary>
	public float RandomPickUpWithRatio()
	{
		float total = 0;

		foreach (float item in m_SpawnWithRatio)
		{
			int ratio = (int)item;
			total += ratio;
		}

		float randomPoint = Random.value * total;

		for (int i = 0; i < m_SpawnWithRatio.Length; i++)
		{
			if (randomPoint < m_SpawnWithRatio[i])
			{
				return i;
			}
			else
			{
				randomPoint -= m_SpawnWithRatio[i];
			}
		}
		return m_SpawnWithRatio.Length - 1;
	}



	void Awake () 
	{
		if (m_Instance == null)
		{
			m_Instance= this;
			DontDestroyOnLoad(this);
		}
		else if (this != m_Instance)
		{
			Destroy(gameObject);    
			// A copy being destroyed must not reload or wipe the survivor's data.
			return;
		}

		Init();
	}

    [HideInInspector]
    public int starNumber;
    bool m_IsPause;
    public bool IsPause
    {
        get
        {
            return m_IsPause;
        }
        set
        {
            m_IsPause = value;
            Time.timeScale = value ? 0 : 1;

            if(value)
            {
                SoundManager.Instance.PauseMusic();
            }
            else
            {
                SoundManager.Instance.ResumeMusic();
            }
        }
    }

    void InitLevelItems()
    {
        levelItems = new Dictionary<ItemUpgradeType, int>();

        levelItems[ItemUpgradeType.Bomb] = Profile.Instance.LevelBomb;
        levelItems[ItemUpgradeType.Fire] = Profile.Instance.LevelFireBomb;
        levelItems[ItemUpgradeType.Remote] = Profile.Instance.LevelRemoteBomb;
        levelItems[ItemUpgradeType.Speed] = Profile.Instance.SpeedLevel;
        levelItems[ItemUpgradeType.Time] = Profile.Instance.LevelTime;
        levelItems[ItemUpgradeType.Life] = Profile.Instance.Life;
    }


    public void LoadScene(SceneEnum sceneName)
    {
        GameObject g = PoolManager.Instance.GetFreeObject("Loading", new Vector3(0,0,0), true);
        Loading l = g.GetComponent<Loading>();
        l.LoadScene(sceneName);
    }
    
    /// <summary>
    /// resetGame wipes PlayerPrefs and the profile before Profile.Load, so the load starts from
    /// reset values; setting IsPause to false also resumes music through SoundManager.
    /// </summary>
    public void Init()
    {
        if(resetGame)
        {
            PlayerPrefs.DeleteAll();
            Profile.Instance.ResetAll();
        }

        timeFreeze = 0;

        Profile.Instance.Load();

        if (listEnemies == null)
        {
            listEnemies = new List<GameObject>();
        }
        listEnemies.Clear();
        InitPickUpRatio();
        InitLevelItems();

        IsPause = false;

        Life = Profile.Instance.Life;
        Gem = Profile.Instance.Gem;
        if(cheat)
        {
            Gem += 100000;
        }


        starNumber = 0;
        // A base of 90 plus 30 per time upgrade level, so level 2 gives 150.
        TimeMap = Profile.Instance.LevelTime * 30 + 90;
        SoundVolume = Profile.Instance.SoundVolume;
        MusicVolume = Profile.Instance.MusicVolume;
        CurrentMapUnlock = Profile.Instance.UnlockMap;
        CurrentMap = 0;
        ListMap = Profile.Instance.ListMap;
        IsRemovedAds = Profile.Instance.IsRemovedAds;
       

    }
}
