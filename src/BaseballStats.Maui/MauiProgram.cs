/*
 * Builds the MAUI app. It registers the App type and the community toolkit, adds two Open Sans
 * fonts under short aliases, and maps the shared ad control to an Android handler.
 */
using BaseballStats.Maui.Platforms.Android.Controls;

using CommunityToolkit.Maui;

using Microsoft.Extensions.Logging;
using Microsoft.Maui.LifecycleEvents;

namespace BaseballStats.Maui;

public static class MauiProgram
{
    public static MauiApp CreateMauiApp()
    {
        var builder = MauiApp.CreateBuilder();
        builder
            .UseMauiApp<App>()
            .UseMauiCommunityToolkit()
            .ConfigureFonts(fonts =>
            {
                fonts.AddFont("OpenSans-Regular.ttf", "OpenSansRegular");
                fonts.AddFont("OpenSans-Semibold.ttf", "OpenSansSemibold");
            })
            .ConfigureMauiHandlers(handlers =>
            {
                // Without this mapping the cross-platform AdControlView would have no native view
                // to render on Android.
                handlers.AddHandler(typeof(Controls.AdControlView), typeof(AdViewHandler));
            });

        builder.ConfigureLifecycleEvents(events =>
        {
        });
        return builder.Build();
    }
}
