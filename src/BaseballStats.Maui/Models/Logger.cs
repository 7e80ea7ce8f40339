/*
 * Writes log messages with Debug.WriteLine, which does nothing unless DEBUG is defined.
 */
namespace BaseballStats.Maui.Models;

public static class Logger
{
    public static void Log(string message) => System.Diagnostics.Debug.WriteLine(message);
}
