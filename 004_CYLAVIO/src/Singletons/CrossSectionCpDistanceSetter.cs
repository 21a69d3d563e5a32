using CYLAVIO.Models.Topography;

namespace Singletons
{
    internal static class CrossSectionCpDistanceSetter
    {
        internal static void Invoke(XSection section) => section.setCpDist();
    }
}
