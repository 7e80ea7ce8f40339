namespace BaseballStats.Maui.Models;

public enum InAppPurchaseMode
{
    AlwaysOn,
    SimulatedByApp,
    InAppBilling
}

// An era of the tables; Key names its rows in Data/.
public record Era(string Name, string Key)
{
    public override string ToString() => Name;
}

public static class BSSettings
{
    // Index 0 is the era a user who has not upgraded gets.
    public static List<Era> Eras { get; } = new()
    {
        new Era("All games, 1903-2022", "all"),
        new Era("Since 1993", "1993"),
    };

    public static InAppPurchaseMode InAppPurchaseMode => InAppPurchaseMode.InAppBilling;
}
