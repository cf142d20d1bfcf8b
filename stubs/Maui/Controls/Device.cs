// Stand-in for .NET MAUI: Device (named font sizes) and the dispatcher's namespace
// (Microsoft.Maui.Dispatching, which the app's implicit usings name) — written for this project.

namespace Microsoft.Maui.Dispatching
{
    public interface IDispatcher { }
}

namespace Microsoft.Maui.Controls
{
    public static class Device
    {
        /// <summary>Android's sizes for the named font sizes.</summary>
        public static double GetNamedSize(NamedSize size, Type targetElementType) => size switch
        {
            NamedSize.Micro => 10,
            NamedSize.Small => 14,
            NamedSize.Medium => 17,
            NamedSize.Large => 22,
            _ => 14,
        };
    }
}
