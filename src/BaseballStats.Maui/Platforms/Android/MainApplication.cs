/*
 * Android application class that passes the JNI handle to MauiApplication and builds the app
 * through MauiProgram's shared setup.
 */
using Android.App;
using BaseballStats.Maui.Platforms.Android;

namespace BaseballStats.Maui;

[Application]
public class MainApplication : MauiApplication
{
    public MainApplication(IntPtr handle, Android.Runtime.JniHandleOwnership ownership) : base(handle, ownership)
    {
    }

    protected override Microsoft.Maui.Hosting.MauiApp CreateMauiApp()
    {
        return MauiProgram.CreateMauiApp();
    }
}
