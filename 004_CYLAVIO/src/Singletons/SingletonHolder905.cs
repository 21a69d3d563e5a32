using System.Net;

namespace Singletons
{
    internal static class SingletonHolder905
    {
        internal static void SetSecurityProtocol(SecurityProtocolType protocol) => ServicePointManager.SecurityProtocol = protocol;
    }
}
