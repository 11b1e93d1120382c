/*
 * Holds the in-game panels and keeps the latest instance in a static field, so buttons elsewhere
 * reach it without a reference. Pause and resume show or hide the pause panel and set IsPause on
 * GameManager, while replay reloads GamePlay for the same map.
 */
using UnityEngine;

public class UIInGameManager : MonoBehaviour
{
    public static UIInGameManager Instance;
    public GameOver GameOver;
    public GameComplete GameComplete;
    public Shop PanelShop;
    public GamePause PanelPause;

    void Awake()
    {
        Instance = this;
    }

    public void BtnPause()
    {
        SoundManager.Instance.PlayOnShoot(SoundType.Click);
        PanelPause.gameObject.SetActive(true);
        GameManager.Instance.IsPause = true;
    }

    public void BtnResume()
    {
        PanelPause.gameObject.SetActive(false);
        GameManager.Instance.IsPause = false;
    }

    /// <summary>
    /// Plays CurrentMap again from a fresh start; Init sets CurrentMap to 0, so it is kept across.
    /// </summary>
    public void BtnReplay()
    {
        SoundManager.Instance.PlayOnShoot(SoundType.Click);
        int map = GameManager.Instance.CurrentMap;
        GameManager.Instance.Init();
        GameManager.Instance.CurrentMap = map;
        GameManager.Instance.LoadScene(SceneEnum.GamePlay);
    }
}
