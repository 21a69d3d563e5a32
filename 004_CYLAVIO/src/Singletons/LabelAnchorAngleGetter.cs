using CYLAVIO.Models.Carto;

namespace Singletons
{
    internal static class LabelAnchorAngleGetter
    {
        internal static double GetRotation(LabelAnchor anchor) => anchor.angle;
        internal static double Invoke(LabelAnchor anchor) => anchor.angle;
    }
}
