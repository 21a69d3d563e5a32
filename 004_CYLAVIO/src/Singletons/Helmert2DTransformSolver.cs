using bestfitlib;

namespace Singletons
{
    internal static class Helmert2DTransformSolver
    {
        internal static helmert2D.helmert2DResutls Compute(helmert2D helmert, double[,] source, double[,] target, ref helmert2D.helmertParam parameters) => helmert.Executehelmert2D(source, target, ref parameters);
    }
}
