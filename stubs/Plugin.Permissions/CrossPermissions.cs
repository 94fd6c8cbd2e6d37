// Stand-in for the Plugin.Permissions package: the device's location permission (Status, GrantOnRequest).
using System.Threading.Tasks;
using Plugin.Permissions.Abstractions;

namespace Plugin.Permissions.Abstractions
{
    public enum Permission { Location }

    public enum PermissionStatus { Unknown, Denied, Granted }
}

namespace Plugin.Permissions
{
    public class LocationPermission { }

    public static class CrossPermissions
    {
        public static PermissionStatus Status { get; set; } = PermissionStatus.Unknown;
        public static bool GrantOnRequest = true;

        public static PermissionsImplementation Current { get; } = new PermissionsImplementation();
    }

    public class PermissionsImplementation
    {
        public Task<PermissionStatus> CheckPermissionStatusAsync<T>() where T : LocationPermission => Task.FromResult(CrossPermissions.Status);

        public Task<bool> ShouldShowRequestPermissionRationaleAsync(Permission permission) => Task.FromResult(CrossPermissions.Status == PermissionStatus.Denied);

        public Task<PermissionStatus> RequestPermissionAsync<T>() where T : LocationPermission
        {
            // No prompt is shown here, unlike the package. The answer comes from GrantOnRequest
            // and stays in Status for later checks.
            CrossPermissions.Status = CrossPermissions.GrantOnRequest ? PermissionStatus.Granted : PermissionStatus.Denied;
            return Task.FromResult(CrossPermissions.Status);
        }
    }
}
