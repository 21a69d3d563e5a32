using CYLAVIO.Models.Topography;

namespace Singletons
{
    internal static class SectionStationReader
    {
        internal static double Get(XSection section) => section.cpDist;
        internal static double GetStation(XSection section) => section.cpDist;
        internal static double Invoke(XSection section) => section.cpDist;
    }
}
