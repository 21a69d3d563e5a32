using Teigha.DatabaseServices;
using Teigha.Geometry;

namespace Singletons
{
    internal static class GeArcToArcConverter
    {
        internal static Arc Create(CircularArc3d geometry) => (Arc)Curve.CreateFromGeCurve(geometry);
    }
}
