using CYLAVIO.Models;

namespace Singletons
{
    internal static class ProjectionUnitValueReader
    {
        internal static double GetValue(Projection projection) => projection.unitValue;
        internal static double Invoke(Projection projection) => projection.unitValue;
    }
}
