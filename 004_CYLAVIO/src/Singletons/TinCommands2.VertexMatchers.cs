/*
 * Matching and rounding helpers for TIN editing. Mesh vertices are reduced to (X, Y) pairs rounded
 * to digit counts read from ResourceConstants, so vertices that differ only beyond that precision
 * compare equal. The Cache methods make such pairs as grouping keys, pick one vertex per group and
 * test group size. The small matcher classes compare other vertices against a stored Anchor
 * vertex. SegmentRemapper rebuilds segments through a vertex-to-vertex map, and BoundsChecker
 * tests point elevations against a RemovePointsTin_VM. Each class reads its public field, so
 * Anchor, VertexMap or Range must be set before its method runs.
 */
using CYLAVIO.ViewModels.Topography_VMs;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Singletons
{
    partial class TinCommands2
    {
        internal sealed partial class Cache
        {
            /// <summary>
            /// Math.Round throws ArgumentOutOfRangeException for a digit count outside 0 to 15, so
            /// each constant read here must fall in that range. The sibling To methods below repeat
            /// this with their own reads, so their keys agree only if those constants agree.
            /// </summary>
            internal (double, double) VertexToPointKey(TriangleNet.Geometry.Vertex vertex) => (Math.Round(MeshVertexXReader.Invoke(vertex), ResourceConstants.ReadInt32(236448)), Math.Round(MeshVertexYReader.Invoke(vertex), ResourceConstants.ReadInt32(236452)));
            /// <summary>
            /// First throws on an empty sequence, and it takes the grouping's first element in
            /// input order, so which of several coincident vertices survives depends on that order.
            /// </summary>
            internal TriangleNet.Geometry.Vertex SelectFirstInGroup(IGrouping<(double, double), TriangleNet.Geometry.Vertex> group) => group.First();
            internal (double, double) VertexToPosition(TriangleNet.Geometry.Vertex vertex) => (Math.Round(MeshVertexXReader.Invoke(vertex), ResourceConstants.ReadInt32(236456)), Math.Round(MeshVertexYReader.Invoke(vertex), ResourceConstants.ReadInt32(236460)));
            internal TriangleNet.Geometry.Vertex ChooseFirstVertex(IGrouping<(double, double), TriangleNet.Geometry.Vertex> group) => group.First();
            internal (double, double) VertexToCoordinates(TriangleNet.Geometry.Vertex vertex) => (Math.Round(MeshVertexXReader.Invoke(vertex), ResourceConstants.ReadInt32(236464)), Math.Round(MeshVertexYReader.Invoke(vertex), ResourceConstants.ReadInt32(236468)));
            internal TriangleNet.Geometry.Vertex TakeFirstOfGroup(IGrouping<(double, double), TriangleNet.Geometry.Vertex> group) => group.First();
            internal (double, double) VertexToLocation(TriangleNet.Geometry.Vertex vertex) => (Math.Round(MeshVertexXReader.Invoke(vertex), ResourceConstants.ReadInt32(236472)), Math.Round(MeshVertexYReader.Invoke(vertex), ResourceConstants.ReadInt32(236476)));
            /// <summary>
            /// The threshold is a constant read rather than a fixed number, and Count walks the
            /// whole group on each call.
            /// </summary>
            internal bool HasDuplicates(IGrouping<(double, double), TriangleNet.Geometry.Vertex> group) => group.Count() > ResourceConstants.ReadInt32(236480);
            /// <summary>
            /// Replaces one string-table entry with another in text. ExtractSectionCopy reads the
            /// same two entries, so both methods return the same result for any input.
            /// </summary>
            internal string ExtractSection(string text) => TextSubstringReplacer.Invoke(text, StringTable.ReadInternedString(27551), StringTable.ReadInternedString(202043));
            internal string ExtractSectionCopy(string text) => TextSubstringReplacer.Invoke(text, StringTable.ReadInternedString(27551), StringTable.ReadInternedString(202043));
        }
        private sealed class LocationMatcher
        {
            public TriangleNet.Geometry.Vertex Anchor;
            /// <summary>
            /// When the rounded X values differ, the result is the constant read in that branch,
            /// with nonzero meaning true. When they match, the result is true only if the rounded Y
            /// values also match.
            /// </summary>
            internal bool MatchesSameLocation(TriangleNet.Geometry.Vertex vertex) => (Math.Round(MeshVertexXReader.Invoke(vertex), ResourceConstants.ReadInt32(236484)) != Math.Round(MeshVertexXReader.Invoke(Anchor), ResourceConstants.ReadInt32(236488)) ? ResourceConstants.ReadInt32(236500) : Math.Round(MeshVertexYReader.Invoke(vertex), ResourceConstants.ReadInt32(236492)) == Math.Round(MeshVertexYReader.Invoke(Anchor), ResourceConstants.ReadInt32(236496)) ? 1 : 0) != 0;
        }
        private sealed class OrderedVertexMatcher
        {
            public TriangleNet.Geometry.Vertex Anchor;
            /// <summary>
            /// Same shape as MatchesSameLocation but with Anchor on the left and its own constant
            /// reads, so the two agree only when those reads agree.
            /// </summary>
            internal bool IsBeforeInOrder(TriangleNet.Geometry.Vertex other) => (Math.Round(MeshVertexXReader.Invoke(Anchor), ResourceConstants.ReadInt32(236504)) != Math.Round(MeshVertexXReader.Invoke(other), ResourceConstants.ReadInt32(236508)) ? ResourceConstants.ReadInt32(236520) : Math.Round(MeshVertexYReader.Invoke(Anchor), ResourceConstants.ReadInt32(236512)) == Math.Round(MeshVertexYReader.Invoke(other), ResourceConstants.ReadInt32(236516)) ? 1 : 0) != 0;
        }
        private sealed class SegmentRemapper
        {
            public Dictionary<TriangleNet.Geometry.Vertex, TriangleNet.Geometry.Vertex> VertexMap;
            /// <summary>
            /// Both endpoints are looked up in VertexMap, so the new segment joins the merged
            /// vertices rather than the originals. The endpoint indices come from constant reads.
            /// </summary>
            internal TriangleNet.Geometry.Segment MapSegment(TriangleNet.Geometry.ISegment segment) => MeshSegmentFactory.Call(DictionaryProxy.Invoke(VertexMap, SegmentVertexGetter.Invoke(segment, ResourceConstants.ReadInt32(236536))), DictionaryProxy.Invoke(VertexMap, SegmentVertexGetter.Invoke(segment, ResourceConstants.ReadInt32(236540))));
            // A segment is kept when its two ends stay apart once merged vertices are mapped.
            internal bool IsKeptSegment(TriangleNet.Geometry.ISegment segment) => DictionaryProxy.Invoke(VertexMap, SegmentVertexGetter.Invoke(segment, 0)) != DictionaryProxy.Invoke(VertexMap, SegmentVertexGetter.Invoke(segment, 1));
        }
        private sealed class AnchoredOrderMatcher
        {
            public TriangleNet.Geometry.Vertex Anchor;
            /// <summary>
            /// Repeats the rounded X-then-Y comparison with a separate set of constant reads.
            /// </summary>
            internal bool IsBeforeInLexOrder(TriangleNet.Geometry.Vertex other) => (Math.Round(MeshVertexXReader.Invoke(Anchor), ResourceConstants.ReadInt32(236544)) != Math.Round(MeshVertexXReader.Invoke(other), ResourceConstants.ReadInt32(236548)) ? ResourceConstants.ReadInt32(236560) : Math.Round(MeshVertexYReader.Invoke(Anchor), ResourceConstants.ReadInt32(236552)) == Math.Round(MeshVertexYReader.Invoke(other), ResourceConstants.ReadInt32(236556)) ? 1 : 0) != 0;
        }
        private sealed class BoundsChecker
        {
            public RemovePointsTin_VM Range;
            /// <summary>
            /// If Z is at or below the minimum elevation, the branch constant decides the result.
            /// Otherwise a flag for Z lying below the upper bound (1 or 0) is compared with another
            /// constant, and an equal match gives true.
            /// </summary>
            internal bool IsOutsideBounds(Teigha.Geometry.Point3d point) => (Point3dZReader.Call(ref point) <= TinRemovalMinElevationReader.Invoke(Range) ? ResourceConstants.ReadInt32(236568) : (!(Point3dZReader.Call(ref point) >= RemovePointsUpperBoundReader.Invoke(Range)) ? 1 : 0) == ResourceConstants.ReadInt32(236564) ? 1 : 0) != 0;
            /// <summary>
            /// The Z offset from the range's maximum elevation goes through AbsoluteValueCalculator
            /// and is compared against a constant tolerance read as a double.
            /// </summary>
            internal bool IsWithinTolerance(Teigha.Geometry.Point3d point) => AbsoluteValueCalculator.Call(Point3dZReader.Call(ref point) - RemovePointsMaxElevationReader.Invoke(Range)) < ResourceConstants.ReadDouble(236572);
        }
        private sealed class AnchoredLocationMatcher
        {
            public TriangleNet.Geometry.Vertex Anchor;
            /// <summary>
            /// Passes the vertex first and Anchor second, like LocationMatcher, but with its own
            /// constant reads.
            /// </summary>
            internal bool MatchesLocationOrder(TriangleNet.Geometry.Vertex vertex) => (Math.Round(MeshVertexXReader.Invoke(vertex), ResourceConstants.ReadInt32(236580)) != Math.Round(MeshVertexXReader.Invoke(Anchor), ResourceConstants.ReadInt32(236584)) ? ResourceConstants.ReadInt32(236596) : Math.Round(MeshVertexYReader.Invoke(vertex), ResourceConstants.ReadInt32(236588)) == Math.Round(MeshVertexYReader.Invoke(Anchor), ResourceConstants.ReadInt32(236592)) ? 1 : 0) != 0;
        }
    }
}
