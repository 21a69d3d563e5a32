using CYLAVIO.Models;

namespace Singletons
{
    internal static class ProjectionSecondParallelReader
    {
        internal static double Invoke(Projection projection) => projection.standardParallel2;
    }
}
