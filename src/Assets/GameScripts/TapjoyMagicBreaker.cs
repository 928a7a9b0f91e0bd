/*
 * Wraps the offer wall. When OfferWall.Show returns false, ShowOffers raises onShowOfferWallFailed
 * and stops. Otherwise it spends the whole currency balance and passes that amount to
 * onTapPointSpent. A balance of zero or less spends nothing and raises no event.
 */
using System;
using Tapjoy;

internal class TapjoyMagicBreaker : Singleton<TapjoyMagicBreaker>
{
    public delegate void IntCallback(int a_Amount);

    public event IntCallback onTapPointSpent;
    public event Action onShowOfferWallFailed;

    public TapjoyMagicBreaker()
    {
    }

    public void ShowOffers()
    {
        if (!OfferWall.Show())
        {
            if (onShowOfferWallFailed != null)
            {
                onShowOfferWallFailed();
            }
            return;
        }

        // The wall has closed: points earned on it are spent into the game.
        SpendBalance();
    }

    private void SpendBalance()
    {
        int balance = OfferWall.CurrencyBalance;
        if (balance <= 0)
        {
            return;
        }

        OfferWall.SpendCurrency(balance);
        if (onTapPointSpent != null)
        {
            onTapPointSpent(balance);
        }
    }
}
