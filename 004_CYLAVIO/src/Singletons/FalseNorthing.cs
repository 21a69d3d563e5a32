using CYLAVIO.Models;

namespace Singletons
{
    internal static class FalseNorthing
    {
        internal static double GetValue(Projection projection) => projection.falseNorthing;
        internal static double Invoke(Projection projection) => projection.falseNorthing;
    }
}
