// Stand-in for the engine's in-app purchasing kit (UnityEngine.Purchasing): a store button that
// asks the store to buy a product and raises completed or failed. The store stand-in answers
// unpaid: every purchase fails, unless a test itself calls AcceptNextPurchaseForTest. Not a store:
// no products, prices, receipts or money.
using UnityEngine.Events;

namespace UnityEngine.Purchasing
{
    public static class Store
    {
        static bool acceptNext;

        /// <summary>Only for tests: the next purchase comes back paid.</summary>
        public static void AcceptNextPurchaseForTest() { acceptNext = true; }

        internal static bool Purchase(string productId)
        {
            bool paid = acceptNext;
            acceptNext = false;
            Debug.Log("Store: purchase of " + productId + (paid ? " paid" : " failed, unpaid"));
            return paid;
        }
    }

    public class IAPButton : MonoBehaviour
    {
        public string productId;
        public UnityEvent onPurchaseComplete = new UnityEvent();
        public UnityEvent onPurchaseFailed = new UnityEvent();

        public void Purchase()
        {
            if (Store.Purchase(productId)) onPurchaseComplete.Invoke();
            else onPurchaseFailed.Invoke();
        }
    }
}
