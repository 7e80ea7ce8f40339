// Stand-in for Android (Mono.Android) and MAUI's Android base classes: what the app's Platforms/Android code
// derives from and calls. A toast is printed.
using Android.Content;
using Android.OS;
using Android.Runtime;
using Microsoft.Maui.Hosting;

namespace Android.App
{
    [AttributeUsage(AttributeTargets.Class)]
    public sealed class ActivityAttribute : Attribute
    {
        public string? Theme { get; set; }
        public bool MainLauncher { get; set; }
        public Content.PM.ConfigChanges ConfigurationChanges { get; set; }
    }

    [AttributeUsage(AttributeTargets.Class)]
    public sealed class ApplicationAttribute : Attribute
    {
    }
}

namespace Android.Content
{
    public class Context
    {
        public Context ApplicationContext => Microsoft.Maui.MauiApplication.Current;
    }
}

namespace Android.Content.PM
{
    [Flags]
    public enum ConfigChanges
    {
        Orientation = 0x80,
        ScreenLayout = 0x100,
        UiMode = 0x200,
        ScreenSize = 0x400,
        SmallestScreenSize = 0x800,
        Density = 0x1000,
    }
}

namespace Android.OS
{
    public class Bundle
    {
    }
}

namespace Android.Runtime
{
    public enum JniHandleOwnership
    {
        DoNotTransfer,
    }

    public static class ResourceIdManager
    {
        public static void UpdateIdValues()
        {
        }
    }
}

namespace Android.Util
{
    public static class Log
    {
    }
}

namespace Android.Views
{
    public class ViewGroup
    {
        public class LayoutParams
        {
            public const int WrapContent = -2;

            /// <summary>
            /// Width and height are dropped here; Android keeps them in the Width and Height
            /// fields.
            /// </summary>
            public LayoutParams(int width, int height)
            {
            }
        }
    }
}

namespace Android.Widget
{
    public enum ToastLength
    {
        Short,
        Long,
    }

    public sealed class Toast
    {
        readonly string _text;

        Toast(string text) => _text = text;

        /// <summary>
        /// The context and duration are ignored here; Android uses the duration to set how long the
        /// toast stays.
        /// </summary>
        public static Toast MakeText(Context context, string text, ToastLength duration) => new(text);

        public void Show() => Console.WriteLine($"toast: {_text}");
    }

    public class LinearLayout : Views.ViewGroup
    {
        public new class LayoutParams : Views.ViewGroup.LayoutParams
        {
            public LayoutParams(int width, int height) : base(width, height)
            {
            }
        }
    }
}

namespace Microsoft.Maui
{
    public abstract class MauiApplication : Context
    {
        protected MauiApplication(IntPtr handle, JniHandleOwnership ownership) => Current = this;

        public static MauiApplication Current { get; private set; } = null!;
        public Controls.Application? Application { get; private set; }
        public IReadOnlyDictionary<Type, Type> Handlers { get; private set; } = new Dictionary<Type, Type>();

        protected abstract MauiApp CreateMauiApp();

        public virtual void OnCreate()
        {
            var mauiApp = CreateMauiApp();
            Handlers = mauiApp.Handlers;
            Application = mauiApp.CreateApplication();
        }
    }

    public class MauiAppCompatActivity : Context
    {
        /// <summary>
        /// Empty here; MAUI's MauiAppCompatActivity creates the app's window and sets its content
        /// in OnCreate.
        /// </summary>
        protected virtual void OnCreate(Bundle? savedInstanceState)
        {
        }

        protected virtual void OnResume()
        {
        }

        // What Android calls as the activity starts and comes to the front.
        public void PerformCreate(Bundle? savedInstanceState) => OnCreate(savedInstanceState);

        public void PerformResume() => OnResume();
    }
}
