/*
 * Builds the shell from its XAML, registers the about page for route navigation, and exposes two
 * named tabs through static properties.
 */
namespace BaseballStats.Maui;

public partial class AppShell : Shell
{
    public static ShellContent WinProbabilityTab { get; private set; }
    public static ShellContent RunsInInningTab { get; private set; }

    public AppShell()
    {
        InitializeComponent();

        Routing.RegisterRoute(nameof(Views.AboutPage), typeof(Views.AboutPage));
        WinProbabilityTab = winProbabilityTab;
        RunsInInningTab = runsInInningTab;
    }
}
