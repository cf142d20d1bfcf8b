// Stand-in for .NET MAUI Essentials: Microsoft.Maui.Networking.Connectivity (this machine is taken as online).
namespace Microsoft.Maui.Networking
{
    public enum NetworkAccess { Internet = 4 }

    public interface IConnectivity
    {
        NetworkAccess NetworkAccess { get; }
    }

    public static class Connectivity
    {
        sealed class Impl : IConnectivity
        {
            public NetworkAccess NetworkAccess => NetworkAccess.Internet;
        }

        public static IConnectivity Current { get; } = new Impl();
    }
}
