namespace Singletons
{
    internal static class SingletonHolder09116
    {
        internal static bestfitlib.helmert2D CreateHelmert() => new bestfitlib.helmert2D();
    }
}
