namespace Singletons
{
    internal static class MeshMinimumAngleSetter
    {
        internal static void SetValue(TriangleNet.Meshing.QualityOptions options, double angle) => options.MinimumAngle = angle;
    }
}
