namespace BaseballStats.Maui.Models;

// The lead of the team at bat: ChangeScoreCommand increments it when the batting team scores, and
// UpdateResult turns it into the home team's lead when the visitors bat.
public record ScoreDiff(sbyte HomeScoreDiff)
{
    public ScoreDiff() : this(0)
    {
    }

    public ScoreDiff Reset() => new();

    public ScoreDiff Increment() => new((sbyte)(HomeScoreDiff + 1));

    public ScoreDiff Decrement() => new((sbyte)(HomeScoreDiff - 1));

    public string HomeVisitorText => HomeScoreDiff > 0 ? "Team at bat leads" : HomeScoreDiff < 0 ? "Team in the field leads" : "Tied";

    public string DiffText => HomeScoreDiff == 0 ? "" : $"by {Math.Abs(HomeScoreDiff)}";
}
