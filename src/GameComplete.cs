/*
 * Drives the level-complete panel. UpdateUI grades the run by the time left, awards gems and
 * animates the earned stars. It also saves the gems, the map's stars and the next unlock through
 * Profile. The panel's buttons move to the next map, open the store page or open the more-games
 * list.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
public class GameComplete : MonoBehaviour
{

    public Text                BonusGem;
    public Image               Start1;
    public Image               Start2;
    public Image               Start3;
    public GameObject          stars;

    public Button              btnRate;
    public GameObject          BtnNextLevel;

    /// <summary>
    /// Advances CurrentMap first, then calls the same handler as the replay button.
    /// </summary>
    public void  NextLevel()
    {
        GameManager.Instance.CurrentMap++;
        UIInGameManager.Instance.BtnReplay();
    }

    void Start ()
    {
    }
    /// <summary>
    /// Grades by seconds left and also writes the star count into GameManager. For example, 35
    /// seconds gives 2 stars and 10 gems, and exactly 30 falls to 1 star and 5 gems.
    /// </summary>
    public int CalculatorGemBonus()
    {
        int Gembonus = 0;
        float timeremain = GameManager.Instance.TimeMap;
        if(timeremain >= 40)
        {
            GameManager.Instance.starNumber = 3;
            Gembonus                        = 20;
        }
        else if(timeremain > 30)
        {
            GameManager.Instance.starNumber = 2;
            Gembonus                        = 10;
        }
        else
        {
            GameManager.Instance.starNumber = 1;
            Gembonus                        = 5;
        }
        return Gembonus;
    }
    public void UpdateUI()
    {
        int Gembonus = CalculatorGemBonus();
        float time = 0.2f;

        int coutstar = GameManager.Instance.starNumber;
        // Shows the first starNumber children of stars, so it needs at least 3. Each one pops in
        // from triple scale over 0.2 s, starting 1.2, 1.4 and 1.6 s in, regardless of timeScale.
        for (int i = 0; i < coutstar; i++)
        {
            GameObject staritem = stars.transform.GetChild(i).gameObject;
            staritem.SetActive(true);

            staritem.transform.DOScale(new Vector3(3,3,3), time).From().SetDelay(time * (i + 1) + 1).SetAutoKill().SetUpdate(true);
        }
        
        GameManager.Instance.Gem += Gembonus;

        Profile.Instance.Save("Gem",GameManager.Instance.Gem);

        // CurrentMap is 1-based, so map 1 stores its stars at ListMap[0] under the key ListMap0.
        int index = GameManager.Instance.CurrentMap - 1;
        GameManager.Instance.ListMap[index] = GameManager.Instance.starNumber;
        Debug.Log("Start map  current: "+ GameManager.Instance.starNumber);
        Profile.Instance.Save("ListMap" + index, GameManager.Instance.ListMap[index]);

        // Only beating the newest unlocked map unlocks the next; unlocks stop at 60. Only the saved
        // value changes here, not CurrentMapUnlock.
        if(GameManager.Instance.CurrentMap == GameManager.Instance.CurrentMapUnlock && GameManager.Instance.CurrentMapUnlock < GameConfig.MAX_MAP)
        {
            int mapUnlock = GameManager.Instance.CurrentMapUnlock +1;
            Profile.Instance.Save("UnlockMap", mapUnlock);
        }
        BonusGem.text = Gembonus.ToString();
        TSingleton<Promotion>.Instance.rateUs.CheckIfPromptRateDialogue();
    }
    public void RateAction()
    {
        SoundManager.Instance.PlayOnShoot(SoundType.Click);
        Application.OpenURL("market://details?id="+Application.bundleIdentifier);
    }
    public void MoreGame()
    {
        SoundManager.Instance.PlayOnShoot(SoundType.Click);
        StartCoroutine(DataReader.MoreGameReader());
    }
    private void OnEnable()
    {
        // On the last map the next-level button stays disabled.
        if(GameManager.Instance.CurrentMap >= GameConfig.MAX_MAP)
        {
            BtnNextLevel.GetComponent<Button>().interactable = false;
        }
    }
}
