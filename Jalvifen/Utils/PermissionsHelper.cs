using System.Threading.Tasks;
using Plugin.Permissions;
using Plugin.Permissions.Abstractions;

namespace Jalvifen.Utils
{
    /// <summary>
    /// Checks device permissions through Plugin.Permissions, asking the user when the caller wants
    /// that.
    /// </summary>
    public static class PermissionsHelper
    {
        /// <summary>
        /// True when granted; otherwise asks the user first when request is set.
        /// </summary>
        public static async Task<bool> CheckPermissionStatus(Permission permission, bool request)
        {
            var status = await CrossPermissions.Current.CheckPermissionStatusAsync(permission);
            if (status != PermissionStatus.Granted && request)
            {
                var results = await CrossPermissions.Current.RequestPermissionsAsync(permission);
                results.TryGetValue(permission, out status);
            }
            return status == PermissionStatus.Granted;
        }
    }
}
