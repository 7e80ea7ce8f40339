/*
 * Loads the app's XAML resources, then makes AppShell the main page.
 */
namespace BaseballStats.Maui;

public partial class App : Application
{
    public App()
    {
        InitializeComponent();

        MainPage = new AppShell();
    }
}
