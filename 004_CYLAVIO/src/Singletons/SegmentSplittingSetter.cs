namespace Singletons
{
    internal static class SegmentSplittingSetter
    {
        internal static void Apply(TriangleNet.Meshing.ConstraintOptions options, int segmentSplitting) => options.SegmentSplitting = segmentSplitting;
        internal static void SetOption(TriangleNet.Meshing.ConstraintOptions options, int segmentSplitting) => options.SegmentSplitting = segmentSplitting;
    }
}
