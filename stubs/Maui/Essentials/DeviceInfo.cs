// Stand-in for .NET MAUI Essentials: Microsoft.Maui.Devices.DeviceInfo (the app's implicit usings name this
// namespace; the device is an Android phone).
namespace Microsoft.Maui.Devices
{
    public readonly record struct DevicePlatform(string Name)
    {
        public static DevicePlatform Android { get; } = new("Android");
        public override string ToString() => Name;
    }

    public static class DeviceInfo
    {
        public static DevicePlatform Platform => DevicePlatform.Android;
    }
}
