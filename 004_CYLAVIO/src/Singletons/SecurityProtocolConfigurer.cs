using System.Net;

namespace Singletons
{
    internal static class SecurityProtocolConfigurer
    {
        internal static void SetSecurityProtocol(SecurityProtocolType protocol) => ServicePointManager.SecurityProtocol = protocol;
    }
}
