using CYLAVIO.Models.Carto;

namespace Singletons
{
    internal static class LabelAnchorDistanceSetter
    {
        internal static void Invoke(LabelAnchor anchor, double distance) => anchor.dist = distance;
        internal static void SetDistance(LabelAnchor anchor, double distance) => anchor.dist = distance;
    }
}
