// Stand-in for the in-app store (IAPGame.IAPController): there is no store here, so every purchase
// is refused and grants nothing.
namespace IAPGame
{
    public class IAPController
    {
        public IAPStore iapStore = new IAPStore();
    }

    public class IAPStore
    {
        public void BuyProductID(string productId) => UnityEngine.Debug.Log("Purchase refused: " + productId + " (no store)");
    }
}
