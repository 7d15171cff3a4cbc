/*
 * Checks in-app purchases and adverts through test switches on the store and advert stubs.
 * Purchases are declined unless ApprovePurchasesForTests is set. Adverts count their showings in
 * ShowCount and report readiness through ReadyForTests. Each switch is set only inside try/finally
 * so later tests see the default again.
 */
using UnityEngine;
using UnityEngine.Advertisements;
using UnityEngine.Purchasing;
using Xunit;

public class StoreTests
{
    // A declined purchase adds nothing; an approved one adds diamonds and is recorded.
    [Fact]
    public void Purchases()
    {
        Game.Start("Menu");
        Game.Register("Ann");
        // With purchases declined by default, the message joins the failure text with the reason,
        // and nothing is sent as type 10.
        Game.Do("click MainCamera MenuCamera.DiamondStore_", "click MainCamera InAppPurchase.BuyDiamonds1", "run 0.1");
        Assert.Equal("THE PURCHASE WAS FAILEDPaymentDeclined", Game.Text("StoreErrorCode"));
        Assert.Equal("0", Game.Text("Money"));
        Assert.Empty(Game.Sent("10"));

        UnityPurchasing.ApprovePurchasesForTests = true;
        try
        {
            Game.Do("click MainCamera InAppPurchase.BuyDiamonds1", "run 0.1");
        }
        finally
        {
            UnityPurchasing.ApprovePurchasesForTests = false;
        }
        Assert.Equal("THE PURCHASE WAS SUCCESSFUL", Game.Text("StoreErrorCode"));
        // diamonds1 adds 20 diamonds.
        Assert.Equal("20", Game.Text("Money"));
        Assert.Equal(20, PlayerPrefs.GetFloat("Diamonds"));
        Assert.EndsWith("product_code=plexroll.diamonds1 player_name=Ann -> SC010", Assert.Single(Game.Sent("10")));

        // Once adverts are removed, buying the advert removal is refused.
        Game.Do("click MainCamera Adverts.SetRemoveAdverts", "click MainCamera InAppPurchase.RemoveAdverts");
        Assert.Equal("YOU ALREADY HAVE PURCHASED THE ITEM", Game.Text("StoreErrorCode"));

        Game.Do("click MainCamera MenuCamera.DiamondStore_", "click MainCamera MenuCamera.Settings_", "click MainCamera InAppPurchase.RestorePurchases");
        Assert.Equal("FAILED TO RESTORE THE PURCHASES", Game.Text("RestoreErrorCode"));
    }

    // An advert shows at the fifth scene start, and none once adverts are removed.
    [Fact]
    public void AdvertAtTheFifthSceneStart()
    {
        Game.Start("Menu");
        // ShowCount carries over between tests, so only the change from this baseline is checked.
        int shown = Advertisement.ShowCount;
        Game.Do("run 0.1");
        // The first start and four reloads make five scene starts, and the advert must not show
        // before the fifth.
        for (int i = 2; i <= 5; i++)
        {
            Assert.Equal(shown, Advertisement.ShowCount);
            Game.Do("load Menu", "run 0.1");
        }
        Assert.Equal(shown + 1, Advertisement.ShowCount);

        Game.Do("click MainCamera Adverts.SetRemoveAdverts", "run 6");
        for (int i = 1; i <= 5; i++)
        {
            Game.Do("load Menu", "run 0.1");
        }
        // After adverts are removed, the restart counter stays at 0 and no further advert shows.
        Assert.Equal(0, PlayerPrefs.GetFloat("NumberOfRestarts"));
        Assert.Equal(shown + 1, Advertisement.ShowCount);

        // The timer runs out while no advert is ready: one advert once it is.
        Game.Start("Menu");
        Advertisement.ReadyForTests = false;
        try
        {
            // The 301-second run lets the advert timer expire while no advert is ready.
            Game.Do("run 301");
        }
        finally
        {
            Advertisement.ReadyForTests = true;
        }
        shown = Advertisement.ShowCount;
        Game.Do("run 0.1");
        // The next frame shows exactly one advert.
        Assert.Equal(shown + 1, Advertisement.ShowCount);
    }
}
