using CYLAVIO.Models;

namespace Singletons
{
    internal static class ProjectionScaleFactorReader
    {
        internal static double Invoke(Projection projection) => projection.scaleFactor;
    }
}
