using CYLAVIO.Models.Topography;

namespace Singletons
{
    internal static class CobaltHolder
    {
        internal static void Invoke(XSection section) => section.setCpDist();
    }
}
