using CYLAVIO.Models;

namespace Singletons
{
    internal static class PlanModelPointFactory
    {
        internal static ModelPoint CreatePoint(double x, double y) => new ModelPoint(x, y);
    }
}
