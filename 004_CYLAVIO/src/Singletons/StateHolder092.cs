using CYLAVIO.Models;

namespace Singletons
{
    internal static class StateHolder092
    {
        internal static double Invoke(Projection projection) => projection.standardParallel2;
    }
}
