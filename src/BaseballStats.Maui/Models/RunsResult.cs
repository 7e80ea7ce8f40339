namespace BaseballStats.Maui.Models;

// From the innings that reached a position (total) and how many of them then scored exactly 0, 1, 2... runs:
// the runs to expect, and the chance in percent of exactly 0..4 runs and of at least 1..4 runs.
public class RunsResult
{
    public RunsResult(int total, int[] runsCounts)
    {
        RunsExpected = runsCounts.Select((count, runs) => (double)count * runs).Sum() / total;
        RunsExactProbs = Enumerable.Range(0, 5).Select(runs => 100.0 * runsCounts.ElementAtOrDefault(runs) / total).ToArray();
        RunsCumulativeProbs = Enumerable.Range(0, 5).Select(runs => 100.0 * runsCounts.Skip(runs).Sum() / total).ToArray();
    }

    public double RunsExpected { get; }
    public double[] RunsExactProbs { get; }
    public double[] RunsCumulativeProbs { get; }
}
