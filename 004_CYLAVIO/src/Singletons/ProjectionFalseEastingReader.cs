using CYLAVIO.Models;

namespace Singletons
{
    internal static class ProjectionFalseEastingReader
    {
        internal static double GetValue(Projection projection) => projection.falseEasting;
        internal static double Invoke(Projection projection) => projection.falseEasting;
    }
}
