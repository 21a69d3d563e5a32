using TriangleNet.Meshing;

namespace Singletons
{
    internal static class InstanceHolder0739
    {
        internal static ConstraintOptions CreateConstraintOptions() => new ConstraintOptions();
        internal static ConstraintOptions CreateOptions() => new ConstraintOptions();
    }
}
