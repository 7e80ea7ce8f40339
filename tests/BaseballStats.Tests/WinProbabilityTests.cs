using System.Globalization;
using BaseballStats.Maui.Models;
using BaseballStats.Maui.ViewModels;

namespace BaseballStats.Tests;

public class WinProbabilityTests
{
    static GameViewModel Position(Inning inning, byte outs, bool runnerOnFirst, params string[] scoring)
    {
        var viewModel = new GameViewModel { Inning = inning, Outs = outs };
        viewModel.RunnersViewModel.First = runnerOnFirst;
        viewModel.RunnersViewModel.Second = viewModel.RunnersViewModel.Third = false;
        // "0" runs before the given buttons, so every position starts from the same score.
        viewModel.ChangeScoreCommand.Execute("0");
        foreach (var button in scoring)
        {
            viewModel.ChangeScoreCommand.Execute(button);
        }
        return viewModel;
    }

    [Fact]
    public void WinProbabilityIsTheTableRowsHomeWinsOverGames()
    {
        TestDevice.Start();

        // Bottom of the 9th, two outs, runner on first, the visitors one run ahead: row "all H 9 2 2 -1 20414 1899 2.54".
        var result = Position(new Inning(9, true), 2, true, "2").WinResult;

        // A bottom half reads the home team's row as it stands: 1899 wins of 20414.
        Assert.Equal("1899 home wins in 20414 games", result.RawNumbersString);
        Assert.Equal(1899.0 / 20414, result.ProbForHome, 9);
        // 1 − 1899 / 20414 ≈ 0.907, so the display names the likelier side.
        Assert.Equal("Visitors win 90.7%", result.HomeOrVisitorDisplayProb);
        // A leverage index of 2.54 is in [2.0, 3.0), which is High.
        Assert.Equal(LeverageCategory.High, Util.LeverageCategoryFromLeverageIndex(result.LeverageIndex));

        // A phone in Swedish writes -1 with a minus sign (U+2212): the same row is still found.
        var culture = CultureInfo.CurrentCulture;
        // sv-SE writes negative numbers with a different sign, so this checks that the lookup key
        // does not depend on the current culture.
        CultureInfo.CurrentCulture = new CultureInfo("sv-SE");
        try
        {
            Assert.Equal("1899 home wins in 20414 games", Position(new Inning(9, true), 2, true, "2").WinResult.RawNumbersString);
        }
        finally
        {
            CultureInfo.CurrentCulture = culture;
        }
    }

    [Fact]
    public void ScoringFollowsTheTeamsInEitherHalfAndVisitorsWinsAreTurnedIntoHomeWins()
    {
        TestDevice.Start();

        // Top of the 9th, the home team scores: the home lead is 1, row "all V 9 0 1 1 30219 4723", 4723 being the visitors' wins.
        var top = Position(new Inning(9, false), 0, false, "1");
        Assert.Equal(-1, top.ScoreDiff.HomeScoreDiff);
        // The visitors' row counts visitors' wins: 30219 − 4723 = 25496 home wins.
        Assert.Equal("25496 home wins in 30219 games", top.WinResult.RawNumbersString);

        // Bottom of the 9th, the visitors score: the home lead is -1, row "all H 9 0 1 -1 29774 5995".
        var bottom = Position(new Inning(9, true), 0, false, "2");
        Assert.Equal(-1, bottom.ScoreDiff.HomeScoreDiff);
        // In the bottom half the row's wins are already home wins: 5995 of 29774.
        Assert.Equal("5995 home wins in 29774 games", bottom.WinResult.RawNumbersString);
    }

    [Fact]
    public void PositionMissingFromTheTableHidesTheResult()
    {
        var (device, _) = TestDevice.Start();
        Position(new Inning(), 0, false);
        Assert.Contains("home wins in", device.Screen());

        // This position has no win.txt row, so the result turns invalid and its line leaves the
        // screen.
        device.Run("tap V5");

        Assert.False(BaseballViewModel.Instance.WinResult.IsValid);
        Assert.DoesNotContain("home wins in", device.Screen());
    }

    [Fact]
    public void LeverageCategoriesChangeAtTheirBounds()
    {
        // Low is below 0.85, Medium is 0.85 to under 2.0, High is 2.0 to under 3.0, and VeryHigh
        // is 3.0 and up. Each pair of checks straddles one bound.
        Assert.Equal(LeverageCategory.Low, Util.LeverageCategoryFromLeverageIndex(0.84f));
        Assert.Equal(LeverageCategory.Medium, Util.LeverageCategoryFromLeverageIndex(0.85f));
        Assert.Equal(LeverageCategory.Medium, Util.LeverageCategoryFromLeverageIndex(1.99f));
        Assert.Equal(LeverageCategory.High, Util.LeverageCategoryFromLeverageIndex(2.0f));
        Assert.Equal(LeverageCategory.High, Util.LeverageCategoryFromLeverageIndex(2.99f));
        Assert.Equal(LeverageCategory.VeryHigh, Util.LeverageCategoryFromLeverageIndex(3.0f));
    }
}
