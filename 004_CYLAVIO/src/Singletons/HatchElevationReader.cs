using Teigha.DatabaseServices;

namespace Singletons
{
    internal static class HatchElevationReader
    {
        internal static double GetElevation(Hatch hatch) => hatch.Elevation;
    }
}
