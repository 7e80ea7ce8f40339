using BaseballStats.Maui.Models;
using BaseballStats.Maui.ViewModels;
using Microsoft.Maui.Controls;
using Plugin.InAppBilling;

namespace BaseballStats.Tests;

public class UpgradeTests
{
    [Fact]
    public void OtherEraIsRefusedUnpaid()
    {
        var (device, output) = TestDevice.Start();
        device.Run("tab Runs in Inning");
        device.Screen();

        // Index 1 is an era past the one a user who has not upgraded gets, so picking it asks for
        // the upgrade first.
        device.Run("pick EraPicker 1");
        Assert.Equal("Upgrade required", Alert.Shown?.Title);
        device.Run("cancel");
        Assert.Equal(0, BaseballViewModel.Instance.EraIndex);

        device.Run("pick EraPicker 1");
        device.Run("accept");
        Assert.Contains("toast: Not purchased", output.ToString());
        Assert.Equal(0, BaseballViewModel.Instance.EraIndex);
        Assert.Contains("EraPicker: All games, 1903-2022", device.Screen());
    }

    [Fact]
    public void PaidUpgradeUnlocksTheEraAndRemovesAds()
    {
        CrossInAppBilling.Current.AnswerPaidForTest("removeads");
        try
        {
            var (device, _) = TestDevice.Start();
            Assert.Contains("(banner ad)", device.Screen());
            device.Run("tap About");
            device.Run("tap Upgrade");
            var about = device.Screen();
            Assert.Contains("Thanks for upgrading!", about);
            Assert.DoesNotContain("[Upgrade]", about);

            device.Run("back");
            Assert.DoesNotContain("(banner ad)", device.Screen());
            device.Run("pick All games, 1903-2022 1");
            Assert.Null(Alert.Shown);
            Assert.Contains("Since 1993 (picker)", device.Screen());
            device.Run("tab Runs in Inning");
            Assert.Contains("EraPicker: Since 1993 (picker)", device.Screen());
            Assert.Equal(1, BaseballViewModel.Instance.EraIndex);
            Assert.True(UserSettings.HaveUpgraded);
        }
        finally
        {
            CrossInAppBilling.Current.AnswerPaidForTest(null);
            UserSettings.HaveUpgraded = false;
            Util.ShowAds = true;
            BaseballViewModel.Instance.EraIndex = 0;
        }
    }

    [Fact]
    public void AboutPageLinksAndEmailReachTheDevice()
    {
        var (device, output) = TestDevice.Start();
        device.Run("tap About");
        device.Screen();

        // Each tap's effect is printed by the device, so the output is checked once, after all
        // five taps.
        foreach (var button in new[] { "Official homepage", "Send email", "Review", "Airport Guides", "Restore purchase" })
        {
            device.Run($"tap {button}");
        }

        var printed = output.ToString();
        Assert.Contains("open: https://talrevel.com/~talrevel/baseball/stats.html", printed);
        Assert.Contains("email: to feedback@mail.example, subject \"Baseball Stats (Xamarin) feedback\", body \"Baseball Stats version 1.0 (1) | OS version Android 14", printed);
        Assert.Contains("open: https://play.google.com/store/apps/details?id=com.example.BaseballOdds", printed);
        Assert.Contains("open: https://play.google.com/store/apps/details?id=com.example.AirportGuides", printed);
    }
}
