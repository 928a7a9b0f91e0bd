// Stand-in for the Tapjoy offer-wall SDK: the wall shows while the network is reachable and fails
// when it is not. The currency balance starts at 0; only tests change it, through AwardCurrency.
using UnityEngine;

namespace Tapjoy
{
    public static class OfferWall
    {
        private static int s_CurrencyBalance;

        public static int CurrencyBalance
        {
            get { return s_CurrencyBalance; }
        }

        // Returns false when the wall can't be shown (no network).
        public static bool Show()
        {
            if (Application.internetReachability == NetworkReachability.NotReachable)
            {
                Debug.Log("Tapjoy: offer wall failed, no network");
                return false;
            }
            Debug.Log("Tapjoy: offer wall shown (balance " + s_CurrencyBalance + ")");
            return true;
        }

        public static void SpendCurrency(int amount)
        {
            s_CurrencyBalance -= amount;
            Debug.Log("Tapjoy: spent " + amount + " (balance " + s_CurrencyBalance + ")");
        }

        // Test-only: stands for points earned on the wall. Nothing in the game calls it.
        public static void AwardCurrency(int amount)
        {
            s_CurrencyBalance += amount;
            Debug.Log("Tapjoy: awarded " + amount + " (balance " + s_CurrencyBalance + ")");
        }
    }
}
