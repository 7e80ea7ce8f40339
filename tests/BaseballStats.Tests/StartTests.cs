namespace BaseballStats.Tests;

public class StartTests
{
    [Fact]
    public void AppStartsOnWinProbabilityAndEachPageShowsItsBindings()
    {
        var (device, output) = TestDevice.Start();

        var screen = device.Screen();
        Assert.StartsWith("== Win Probability ==", screen);
        Assert.Matches(@"\d+ home wins in \d+ games", screen);
        Assert.Contains("ads: banner ad requested", output.ToString());

        device.Run("tab Runs in Inning");
        Assert.Matches(@"Expected runs: \d\.\d\d", device.Screen());

        device.Run("tap About");
        var about = device.Screen();
        Assert.Contains("Baseball Odds 1.0", about);
        Assert.Contains("Airport Guides", about);

        // Back leaves About for the tab it was opened from, not for the start tab.
        device.Run("back");
        Assert.StartsWith("== Runs in Inning ==", device.Screen());
    }
}
