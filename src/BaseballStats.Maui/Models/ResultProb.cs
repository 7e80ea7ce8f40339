/*
 * Turns win counts for a game position into text for the favoured side.
 */
namespace BaseballStats.Maui.Models;

// The home team's chance to win from a position: homeWinning of total games, and the position's leverage index.
public class ResultProb
{
    public ResultProb()
    {
    }

    public ResultProb(int total, int homeWinning, float leverageIndex)
    {
        Total = total;
        HomeWinning = homeWinning;
        LeverageIndex = leverageIndex;
    }

    public int Total { get; }
    public int HomeWinning { get; }
    public float LeverageIndex { get; }
    public bool IsValid => Total > 0;
    /// <summary>
    /// A ResultProb made with the parameterless constructor has Total 0, so this gives 0 instead of
    /// dividing by zero, and HomeOrVisitor then reads Visitors.
    /// </summary>
    public double ProbForHome => IsValid ? (double)HomeWinning / Total : 0;
    public string HomeOrVisitor => ProbForHome >= 0.5 ? "Home" : "Visitors";
    /// <summary>
    /// The favoured side's chance, never below 0.5. For example, 40 home wins in 100 games give 0.4
    /// for home, which reads "Visitors win 60.0%" and "About 6 games in 10".
    /// </summary>
    private double FavoredProb => Math.Max(ProbForHome, 1 - ProbForHome);
    public string HomeOrVisitorDisplayProb => $"{HomeOrVisitor} win {FavoredProb * 100:F1}%";
    public string FriendlyProbabilityString => $"About {Math.Round(FavoredProb * 10)} games in 10";
    public string RawNumbersString => $"{HomeWinning} home wins in {Total} games";
}
