/*
 * Slides in the game-over panel and, when a rewarded ad is ready, offers a revive through it.
 */
using UnityEngine;
using UnityEngine.SocialPlatforms;
using UnityEngine.UI;
using UnityEngine.Advertisements;
using DG.Tweening;
public class GameOver : MonoBehaviour {

    public Button HelpMeButton;

    void OnEnable()
    {
        // Readiness is checked only when the panel opens; with no ad ready, the button is hidden.
        HelpMeButton.interactable = Advertisement.IsReady();
        HelpMeButton.gameObject.SetActive(Advertisement.IsReady());

        transform.DOLocalMove(new Vector3(0, 0, 0), 0.5f).SetUpdate(true).SetEase(Ease.InCirc).SetAutoKill();
    }

    public void BtnHelpMe()
    {
        SoundManager.Instance.PlayOnShoot(SoundType.Click);
        SingletonTemplate<VideoAdsManager>.Instance.ShowAd(TypeAds.SaveMe, AdCallbackhandler);
    }

    void AdCallbackhandler(ShowResult result)
    {
        switch (result)
        {
            // Only a finished ad revives: the player gets one life and 60 seconds, and the game
            // unpauses. Setting Idle lets PlayerController.Update take input again. Skipped or
            // failed ads leave the panel up.
            case ShowResult.Finished:
                GameManager.Instance.timeFreeze = 1;
                GameManager.Instance.TimeMap = 60;
                GameManager.Instance.Life = 1;
                GameManager.Instance.mainPlayer.SetAnimation(PlayerController.m_IdleState);
                GameManager.Instance.IsPause = false;
                gameObject.SetActive(false);
                break;
            case ShowResult.Skipped:
                break;
            case ShowResult.Failed:
                break;
        }
    }

}
