using TriangleNet.Meshing;

namespace Singletons
{
    internal static class MeshConstraintOptionsFactory
    {
        internal static ConstraintOptions CreateConstraintOptions() => new ConstraintOptions();
        internal static ConstraintOptions CreateOptions() => new ConstraintOptions();
    }
}
