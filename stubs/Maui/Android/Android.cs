// Stand-in for Xamarin.Android (Mono.Android): the Android host types the app names — the manifest attributes,
// ConfigChanges, Bundle, JniHandleOwnership, ResourceIdManager, and the namespaces its usings name.
namespace Android.App
{
    [AttributeUsage(AttributeTargets.Class)]
    public sealed class ActivityAttribute : Attribute
    {
        public string Theme { get; set; }
        public bool MainLauncher { get; set; }
        public Android.Content.PM.ConfigChanges ConfigurationChanges { get; set; }
    }

    [AttributeUsage(AttributeTargets.Class)]
    public sealed class ApplicationAttribute : Attribute { }
}

namespace Android.Content
{
    /// <summary>Android's Context (the base of activities and applications).</summary>
    public class Context { }
}

namespace Android.Content.PM
{
    [Flags]
    public enum ConfigChanges
    {
        Orientation = 128,
        ScreenLayout = 256,
        UiMode = 512,
        ScreenSize = 1024,
        SmallestScreenSize = 2048,
        Density = 4096,
    }
}

namespace Android.OS
{
    /// <summary>An activity's saved state.</summary>
    public sealed class Bundle { }
}

namespace Android.Runtime
{
    public enum JniHandleOwnership { DoNotTransfer = 0 }

    public static class ResourceIdManager
    {
        /// <summary>Android fills the Resource ids here; there are none on this machine.</summary>
        public static void UpdateIdValues() { }
    }
}
