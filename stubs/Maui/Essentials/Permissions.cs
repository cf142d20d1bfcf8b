// Stand-in for .NET MAUI Essentials: Microsoft.Maui.ApplicationModel.Permissions (every permission the app
// asks for is granted here), PermissionStatus and the Essentials exceptions.
namespace Microsoft.Maui.ApplicationModel
{
    public enum PermissionStatus { Granted = 3 }

    public static class Permissions
    {
        public abstract class BasePermission
        {
            /// <summary>
            /// Always Granted in this stub, with no prompt; MAUI asks the platform and can report
            /// Denied.
            /// </summary>
            public virtual Task<PermissionStatus> CheckStatusAsync() => Task.FromResult(PermissionStatus.Granted);
            public virtual Task<PermissionStatus> RequestAsync() => Task.FromResult(PermissionStatus.Granted);
        }

        public class LocationWhenInUse : BasePermission { }

        public static Task<PermissionStatus> CheckStatusAsync<TPermission>() where TPermission : BasePermission, new() =>
            new TPermission().CheckStatusAsync();

        public static Task<PermissionStatus> RequestAsync<TPermission>() where TPermission : BasePermission, new() =>
            new TPermission().RequestAsync();
    }

    public class FeatureNotEnabledException : InvalidOperationException
    {
        public FeatureNotEnabledException(string message) : base(message) { }
    }
}
