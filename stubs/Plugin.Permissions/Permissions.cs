// Stand-in for the Plugin.Permissions library: the device grants a permission when it is requested
// (a granted Location is the Android fine-location permission too); a test may set another answer
// (RequestAnswer) or the current states (Status).
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Plugin.Permissions.Abstractions;

namespace Plugin.Permissions.Abstractions
{
    public enum Permission { Location, Camera, Storage }

    public enum PermissionStatus { Unknown, Denied, Granted }
}

namespace Plugin.Permissions
{
    public static class CrossPermissions
    {
        public static PermissionsImplementation Current => PermissionsImplementation.Current;
    }

    public class PermissionsImplementation
    {
        public static PermissionsImplementation Current { get; } = new PermissionsImplementation();

        /// <summary>The state of each permission; one never requested is absent (Unknown).</summary>
        public Dictionary<Permission, PermissionStatus> Status { get; } = new Dictionary<Permission, PermissionStatus>();

        /// <summary>The user's answer to a request.</summary>
        public Func<Permission, PermissionStatus> RequestAnswer { get; set; } = permission => PermissionStatus.Granted;

        public Task<PermissionStatus> CheckPermissionStatusAsync(Permission permission)
        {
            lock (Status)
                return Task.FromResult(Status.TryGetValue(permission, out var status) ? status : PermissionStatus.Unknown);
        }

        public Task<Dictionary<Permission, PermissionStatus>> RequestPermissionsAsync(params Permission[] permissions)
        {
            var results = new Dictionary<Permission, PermissionStatus>();
            lock (Status)
                foreach (var permission in permissions)
                    if ((results[permission] = Status[permission] = RequestAnswer(permission)) == PermissionStatus.Granted && permission == Permission.Location)
                        Android.Content.Context.Grant(Android.Manifest.Permission.AccessFineLocation);
            Console.WriteLine($"[permissions] requested: {string.Join(", ", results)}");
            return Task.FromResult(results);
        }

        // Requests are answered when they are made, so no request waits for this result.
        public void OnRequestPermissionsResult(int requestCode, string[] permissions, Android.Content.PM.Permission[] grantResults) { }

        public bool OpenAppSettings()
        {
            Console.WriteLine("[permissions] app settings opened");
            return true;
        }
    }
}
