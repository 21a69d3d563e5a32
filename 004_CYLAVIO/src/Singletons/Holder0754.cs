using CYLAVIO.Models.Topography;

namespace Singletons
{
    internal static class Holder0754
    {
        internal static void c1a8c568b5b03345b26cc839fbae76844(offElv point, double station) => point.Rd = station;
    }
}
