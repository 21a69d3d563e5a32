using Teigha.DatabaseServices;

namespace Singletons
{
    internal static class Sentinel982
    {
        internal static double GetElevation(Hatch hatch) => hatch.Elevation;
    }
}
