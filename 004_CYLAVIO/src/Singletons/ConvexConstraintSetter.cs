using TriangleNet.Meshing;

namespace Singletons
{
    internal static class ConvexConstraintSetter
    {
        internal static void Apply(ConstraintOptions options, bool value) => options.Convex = value;
        internal static void SetFlag(ConstraintOptions options, bool value) => options.Convex = value;
        internal static void SetOption(ConstraintOptions options, bool value) => options.Convex = value;
    }
}
