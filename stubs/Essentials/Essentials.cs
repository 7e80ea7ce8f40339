// Stand-in for the .NET MAUI Essentials members the app calls (Microsoft.Maui.ApplicationModel, .Communication,
// .Devices, .Storage), as on an Android phone: opening a link or composing an email prints it; preferences are
// kept in a file beside the program, so they last from one start to the next.
using System.Reflection;

namespace Microsoft.Maui.ApplicationModel
{
    public enum AppTheme
    {
        Unspecified,
        Light,
        Dark,
    }

    public class FeatureNotSupportedException : NotSupportedException
    {
    }

    public static class Launcher
    {
        public static Task<bool> OpenAsync(Uri uri)
        {
            Console.WriteLine($"open: {uri}");
            // Always true here; MAUI returns whether the link could be opened.
            return Task.FromResult(true);
        }
    }

    // The app's identity and version, as its project file gives them (ApplicationId, ApplicationDisplayVersion, ApplicationVersion).
    public sealed class AppInfo
    {
        public static AppInfo Current { get; } = new();
        public static string VersionString => Metadata("ApplicationDisplayVersion");
        public static string BuildString => Metadata("ApplicationVersion");
        public string PackageName => Metadata("ApplicationId");

        /// <summary>
        /// Read from the assembly metadata of the running Application's type, and Single throws
        /// unless exactly one attribute has the key; MAUI on Android reads these values from the
        /// installed package.
        /// </summary>
        static string Metadata(string key) => Controls.Application.Current!.GetType().Assembly
            .GetCustomAttributes<AssemblyMetadataAttribute>().Single(a => a.Key == key).Value!;
    }
}

namespace Microsoft.Maui.ApplicationModel.Communication
{
    public class EmailMessage
    {
        public List<string> To { get; set; } = new();
        public string? Subject { get; set; }
        public string? Body { get; set; }
    }

    public static class Email
    {
        public static Task ComposeAsync(EmailMessage message)
        {
            Console.WriteLine($"email: to {string.Join(", ", message.To)}, subject \"{message.Subject}\", body \"{message.Body?.ReplaceLineEndings(" | ")}\"");
            return Task.CompletedTask;
        }
    }
}

namespace Microsoft.Maui.Devices
{
    public readonly struct DevicePlatform : IEquatable<DevicePlatform>
    {
        readonly string _name;

        DevicePlatform(string name) => _name = name;

        public static DevicePlatform Android { get; } = new("Android");
        public static DevicePlatform iOS { get; } = new("iOS");

        public bool Equals(DevicePlatform other) => _name == other._name;
        public override bool Equals(object? obj) => obj is DevicePlatform other && Equals(other);
        public override int GetHashCode() => _name.GetHashCode();
        public override string ToString() => _name;
        public static bool operator ==(DevicePlatform left, DevicePlatform right) => left.Equals(right);
        public static bool operator !=(DevicePlatform left, DevicePlatform right) => !left.Equals(right);
    }

    public static class DeviceInfo
    {
        public static DevicePlatform Platform => DevicePlatform.Android;
        /// <summary>
        /// A fixed value here; MAUI reports the running device's OS version.
        /// </summary>
        public static string VersionString => "14";
    }
}

namespace Microsoft.Maui.Storage
{
    public static class Preferences
    {
        static readonly string FilePath = Path.Combine(AppContext.BaseDirectory, "preferences.txt");

        public static bool Get(string key, bool defaultValue)
            => Read().TryGetValue(key, out var value) ? bool.Parse(value) : defaultValue;

        public static void Set(string key, bool value)
        {
            var all = Read();
            all[key] = value.ToString();
            File.WriteAllLines(FilePath, all.Select(p => $"{p.Key}={p.Value}"));
        }

        static Dictionary<string, string> Read()
            => File.Exists(FilePath) ? File.ReadAllLines(FilePath).Select(l => l.Split('=', 2)).ToDictionary(p => p[0], p => p[1]) : new();
    }
}
