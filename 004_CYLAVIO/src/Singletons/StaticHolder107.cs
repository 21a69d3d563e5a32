using CYLAVIO.Models;

namespace Singletons
{
    internal static class StaticHolder107
    {
        internal static double Invoke(Projection projection) => projection.centerMeridian;
    }
}
