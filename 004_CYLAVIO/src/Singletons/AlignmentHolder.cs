using CYLAVIO.Models.Topography;

namespace Singletons
{
    internal static class AlignmentHolder
    {
        internal static double GetStartStation(Alignment alignment) => alignment.startChainage;
    }
}
