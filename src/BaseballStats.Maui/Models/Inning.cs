namespace BaseballStats.Maui.Models;

// A half inning: IsHome is true when the home team bats.
public record Inning(byte Number, bool IsHome)
{
    public Inning() : this(1, false)
    {
    }
}
