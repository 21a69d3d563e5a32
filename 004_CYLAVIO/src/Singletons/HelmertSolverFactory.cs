namespace Singletons
{
    internal static class HelmertSolverFactory
    {
        internal static bestfitlib.helmert2D CreateHelmert() => new bestfitlib.helmert2D();
    }
}
