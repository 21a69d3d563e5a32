using System.Security.Principal;

namespace CYLAVIO.Views.Auth
{
    public static class Auth
    {
        /// <summary>Whether the user running the program is an administrator of this machine.</summary>
        public static bool IsUserAdmin()
        {
            using (WindowsIdentity identity = WindowsIdentity.GetCurrent())
                return new WindowsPrincipal(identity).IsInRole(WindowsBuiltInRole.Administrator);
        }
    }
}
