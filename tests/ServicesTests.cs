using System;
using System.IO;
using UnityEngine;
using Xunit;

/// <summary>Job 11: the ads, purchases and services screen reaches each SDK stand-in.</summary>
public class ServicesTests : GameTest
{
    [Fact]
    public void EachButtonReachesItsServiceAndAPurchaseAnswersUnpaid()
    {
        exampleScript screen = null;
        // The screen is captured from the build callback, and Host.Frame advances one frame before
        // any button is pressed.
        Host.Build(() => screen = Scenes.Obj("Services").AddComponent<exampleScript>());
        Host.Frame();
        var console = new StringWriter();
        TextWriter before = Console.Out;
        // Console output is redirected so the log checks can read what each call prints; the
        // finally block restores the previous writer even if a call throws.
        Console.SetOut(console);
        try
        {
            screen.purchaseIAppItem();
            screen.showPauseAd();
            screen.showGamePlayAd();
            screen.showMainMenu();
            screen.showRewardedVideo();
            screen.showAcievements();
        }
        finally { Console.SetOut(before); }

        string log = console.ToString();
        Assert.Contains("Purchase Cancelled with SKU::com.pelderix.head.shooter.american.city.sniper.coin_pack1", log);
        Assert.DoesNotContain("Purchase Success", log);
        // Only the first three recorded placements are compared, so any later entries do not
        // affect the test.
        Assert.Equal(new[] { 3, 2, 1 }, ConsoliAds.Placements.GetRange(0, 3));
        Assert.Contains("User shall be reawarded", log);
        Assert.Contains("not signed in", log);
    }
}
