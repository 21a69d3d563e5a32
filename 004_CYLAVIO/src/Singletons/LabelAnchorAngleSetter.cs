using CYLAVIO.Models.Carto;

namespace Singletons
{
    internal static class LabelAnchorAngleSetter
    {
        internal static void Invoke(LabelAnchor anchor, double angle) => anchor.angle = angle;
        internal static void SetRotation(LabelAnchor anchor, double angle) => anchor.angle = angle;
    }
}
