using System.Globalization;

namespace BaseballStats.Maui.Models;

// Looks positions up in the tables under Data/, read once through Util.Callbacks.
public static class BaseballData
{
    /// <summary>
    /// Parsed rows per file name, filled on the first read of each file and kept for the life of
    /// the process.
    /// </summary>
    private static readonly Dictionary<string, string[][]> Tables = new();

    // Item1: games that reached the position, Item2: how many of them the batting team won, Item3: leverage index.
    public static Task<Tuple<int, int, float>?> GetDataFromPosition(bool isHome, byte inning, byte outs, byte baserunners, sbyte homeScoreDiff, Era era)
    {
        // The key matches the first six columns of a win.txt row. The score difference uses the
        // invariant culture so that -1 is written with an ASCII hyphen, whatever the phone's
        // culture.
        var key = new[] { era.Key, isHome ? "H" : "V", inning.ToString(), outs.ToString(), baserunners.ToString(), homeScoreDiff.ToString(CultureInfo.InvariantCulture) };
        // This is a linear scan. A position with no row gives null rather than throwing.
        var row = ReadTable("win.txt").FirstOrDefault(r => r.Take(6).SequenceEqual(key));
        return Task.FromResult(row == null ? null : Tuple.Create(int.Parse(row[6]), int.Parse(row[7]), float.Parse(row[8], CultureInfo.InvariantCulture)));
    }

    // Item1: innings that reached the position, Item2: how many of them scored exactly 0, 1, 2... more runs.
    public static Tuple<int, int[]> GetInningDataFromPosition(byte outs, byte baserunners, Era era)
    {
        var key = new[] { era.Key, outs.ToString(), baserunners.ToString() };
        // First throws if the era, outs and runners have no row. The columns after the key are
        // counts of innings scoring 0, 1, 2... runs, and Item1 is their sum.
        var counts = ReadTable("runs.txt").First(r => r.Take(3).SequenceEqual(key)).Skip(3).Select(int.Parse).ToArray();
        return Tuple.Create(counts.Sum(), counts);
    }

    private static string[][] ReadTable(string name)
    {
        if (!Tables.TryGetValue(name, out var rows))
        {
            using var reader = new StreamReader(Util.Callbacks.OpenReadStreamFromInstalledLocation("Data\\" + name).Result!);
            // Lines are split on '\n' only. TrimEntries drops a trailing '\r' from the last field.
            // Blank lines and lines starting with '#' are skipped.
            rows = reader.ReadToEnd().Split('\n')
                .Where(line => line.Trim().Length > 0 && !line.StartsWith('#'))
                .Select(line => line.Split(' ', StringSplitOptions.RemoveEmptyEntries | StringSplitOptions.TrimEntries))
                .ToArray();
            Tables[name] = rows;
        }
        return rows;
    }
}
