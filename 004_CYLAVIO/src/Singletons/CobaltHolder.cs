using CYLAVIO.Models.Topography;

namespace Singletons
{
    internal static class CobaltHolder
    {
        internal static void Invoke(XSection section) => section.setCpDist();
        internal static void c1a8c568b5b03345b26cc839fbae76844(XSection section) => section.setCpDist();
    }
}
