/*
 * Runs the in-game HUD. Each frame it copies the timer, gems, lives and bomb count from
 * GameManager into text fields, and in the last ten seconds it turns the timer red with a warning
 * animation. Its buttons pause, open the shop, drop a bomb, or trigger every bomb already placed.
 * That last button is limited to a number of uses set by the Remote upgrade level.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.SocialPlatforms;
using UnityEngine.UI;
public class GameHud : MonoBehaviour
{
    public static int Count = 3;
    public Text                TimeMap;
    public Text                Gem;
    public Text                Life;
    public Text                Bomb;
    public GameObject          RemoteBoomb;
    public Text                txtTimeRemote;

    private int m_CountRemote;
    public Button              btnShop;

    private Animator m_AnimatorWarningTime;
	// Use this for initialization
	void Start () {
        // Remote uses are five per upgrade level, so level 2 allows 10 presses.
        m_CountRemote = GameManager.Instance.levelItems[ItemUpgradeType.Remote] * 5;
        txtTimeRemote.text = m_CountRemote.ToString("F0");
        gameObject.SetActive(true);
        m_AnimatorWarningTime = TimeMap.GetComponent<Animator>();
    }
    public void BtnPause()
    {
        UIInGameManager.Instance.BtnPause();
    }

    public void BtnShop()
    {
        Plugin.AdmobController.instance.showInterstitial();
        SoundManager.Instance.PlayOnShoot(SoundType.Click);
        
        UIInGameManager.Instance.PanelShop.gameObject.SetActive(true);
        // Slides the shop to the centre over 0.2 s regardless of timeScale, and only then dims it
        // with a half-transparent background. Shop.btnClose undoes both.
        UIInGameManager.Instance.PanelShop.transform.DOLocalMove(new Vector3(0, 0, 0), 0.2f).SetUpdate(true).SetEase(Ease.InCirc).SetAutoKill().OnComplete(()=> {
            UIInGameManager.Instance.PanelShop.background.color = new Color(1,1,1,0.5f);
        });

        GameManager.Instance.IsPause = true;
    }

    public void BtnSpawmBomb()
    {
        GameManager.Instance.mainPlayer.SpawnBomb();
    }

    public void BtnRemoteBomb()
    {
        // Sets time to live to zero on every active pooled player bomb. A press uses one charge
        // only if at least one bomb was active, however many there were, and the button hides once
        // the charges run out.
        var bombs = PoolManager.Instance.GetListObject("BombPlayer");
        bool isPut = false;
        foreach (var item in bombs)
        {
            if (item != null)
                if (item.activeSelf)
                {
                    isPut = true;
                    item.GetComponent<Bomb>().SetTimeToLive(0);
                }

        }
        if(isPut)
        {
            m_CountRemote--;
        }

     
        txtTimeRemote.text = m_CountRemote.ToString("F0");
        if(m_CountRemote <= 0)
        {
            RemoteBoomb.SetActive(false);
        }
    }

    void Update()
    {
        if (TimeMap != null)
        {
            // The cast applies to TimeMap before dividing, so 75.8 seconds shows as 01:15.
            int minues = (int)GameManager.Instance.TimeMap / 60;
            int second = (int)GameManager.Instance.TimeMap % 60;
            TimeMap.text = minues.ToString("00") + ":" + second.ToString("00");
            if (GameManager.Instance.TimeMap <= 10)
            {
                m_AnimatorWarningTime.enabled = true;
                TimeMap.color = Color.red;
            }
            else
            {
                m_AnimatorWarningTime.enabled = false;
                TimeMap.color = Color.white;
            }
        }
        if (Gem != null)
        {
            Gem.text = GameManager.Instance.Gem.ToString();
        }

        if(Life != null)
        {
            Life.text = GameManager.Instance.Life.ToString();
        }
        if (Bomb != null)
        {
            Bomb.text = GameManager.Instance.levelItems[ItemUpgradeType.Bomb].ToString();
        }
    }
}
