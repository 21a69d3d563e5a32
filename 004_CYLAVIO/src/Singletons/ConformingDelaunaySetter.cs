using TriangleNet.Meshing;

namespace Singletons
{
    internal static class ConformingDelaunaySetter
    {
        internal static void Apply(ConstraintOptions options, bool value) => options.ConformingDelaunay = value;
        internal static void SetFlag(ConstraintOptions options, bool value) => options.ConformingDelaunay = value;
        internal static void SetOption(ConstraintOptions options, bool value) => options.ConformingDelaunay = value;
    }
}
