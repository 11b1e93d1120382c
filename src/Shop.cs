/*
 * Forwards a product id to the in-app purchase store. On close, it clears the dim background,
 * unpauses the game and slides the panel off screen before hiding it.
 */
using DG.Tweening;
using IAPGame;
using UnityEngine;
using UnityEngine.UI;

public class Shop : MonoBehaviour
{
    public Image background;
    public void BtnBuy(string item)
    {
        Debug.Log("Buy: " + item);
        SoundManager.Instance.PlayOnShoot(SoundType.Click);

        SingletonTemplate<IAPController>.Instance.iapStore.BuyProductID(item);
    }

    public void btnClose()
    {
        background.color = new Color(1,1,1,0);
        GameManager.Instance.IsPause = false;
        transform.DOLocalMove(new Vector3(0, 1920, 0), 0.2f).SetUpdate(true).SetEase(Ease.InCirc).SetAutoKill().OnComplete(() => {
            this.gameObject.SetActive(false);
        });
    }
}
