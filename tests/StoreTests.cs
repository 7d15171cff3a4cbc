using UnityEngine;
using UnityEngine.Advertisements;
using Xunit;

public class StoreTests
{
    // Job 21: an advert shows at the fifth scene start, and none once adverts are removed.
    [Fact]
    public void AdvertAtTheFifthSceneStart()
    {
        Game.Start("Menu");
        int shown = Advertisement.ShowCount;
        Game.Do("run 0.1");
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
        Assert.Equal(0, PlayerPrefs.GetFloat("NumberOfRestarts"));
        Assert.Equal(shown + 1, Advertisement.ShowCount);
    }
}
