using System.Collections.Generic;
using CYLAVIO.BRIVOBEX;

namespace Singletons
{
    internal static class Auth0
    {
        // The licence list comes from the licence classes (SCLKEY.getLicenses), which ask the licence server.
        internal static List<UserLIC> RefreshUserProfile(SCLKEY key, string userRefId) => key.getLicenses(userRefId);
    }
}
