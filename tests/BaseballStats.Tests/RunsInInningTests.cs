using BaseballStats.Maui.Models;
using BaseballStats.Maui.ViewModels;

namespace BaseballStats.Tests;

public class RunsInInningTests
{
    [Fact]
    public void RunsFollowOutsAndRunnersThroughTheTable()
    {
        TestDevice.Start();
        var viewModel = new InningViewModel { Outs = 0 };
        viewModel.RunnersViewModel.First = viewModel.RunnersViewModel.Second = viewModel.RunnersViewModel.Third = false;

        // Row "all 0 1": 217015 of 301333 innings score no run.
        Assert.Equal("0.48", viewModel.InningsResult.RunsExpected.ToString("F2"));
        // Exact chances are percentages: 100 × 217015 / 301333 ≈ 72.02.
        Assert.Equal(100.0 * 217015 / 301333, viewModel.InningsResult.RunsExactProbs[0], 9);

        viewModel.OutsAdvanceCommand.Execute(null);
        viewModel.RunnersViewModel.Second = true;

        // Row "all 1 3": 34167 of 57902 innings score no run.
        Assert.Equal("0.66", viewModel.InningsResult.RunsExpected.ToString("F2"));
        Assert.Equal(100.0 * 34167 / 57902, viewModel.InningsResult.RunsExactProbs[0], 9);
    }

    [Fact]
    public void ExactAndCumulativeChancesCountTheRunsBeyondFour()
    {
        // 10 innings: 5 with no run, 2 with one, 1 with two, 1 with three, none with four, 1 with five.
        var result = new RunsResult(10, new[] { 5, 2, 1, 1, 0, 1 });

        // (2·1 + 1·2 + 1·3 + 0·4 + 1·5) / 10 = 12 / 10 = 1.2.
        Assert.Equal(1.2, result.RunsExpected, 9);
        // Only 0 to 4 runs get exact entries. The five-run inning still counts in the expected and
        // cumulative figures.
        Assert.Equal(new[] { 50.0, 20.0, 10.0, 10.0, 0.0 }, result.RunsExactProbs);
        // Entry k is the chance of at least k runs. At least 4 gives 10, from the five-run inning
        // alone.
        Assert.Equal(new[] { 50.0, 30.0, 20.0, 10.0 }, result.RunsCumulativeProbs.Skip(1));
    }
}
