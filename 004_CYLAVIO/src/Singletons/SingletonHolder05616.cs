namespace Singletons
{
    internal static class SingletonHolder05616
    {
        internal static void SetValue(TriangleNet.Meshing.QualityOptions options, double angle) => options.MinimumAngle = angle;
    }
}
