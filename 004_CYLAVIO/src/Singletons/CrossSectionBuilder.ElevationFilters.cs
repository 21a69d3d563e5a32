/*
 * Gathers small selector and predicate helpers that CrossSectionBuilder uses to key, sort, group
 * and filter offElv samples, XSection sections, ProfileStyle styles and XSECLINE lines. Each
 * helper reads its input through a shared reader delegate. Most offElv selectors in
 * ElevationSelectors return the OffElvOffsetReader value, whatever their names suggest.
 * ElevationOf and StationElevation instead read OffElvElevationReader, and ElevationOfLimit reads
 * OffElvDesignElevationReader. Each small filter class holds a field that the caller sets first,
 * so its match method can then be passed as a predicate.
 */
using System.Linq;
using CYLAVIO.Models;
using CYLAVIO.Models.Topography;
using Teigha.DatabaseServices;

namespace Singletons
{
    internal partial class CrossSectionBuilder
    {
        internal sealed partial class ElevationSelectors
        {
            /// <summary>
            /// Returns the OffElvElevationReader value, unlike the offset-based selectors below;
            /// StationElevation gives the same result.
            /// </summary>
            internal double ElevationOf(offElv offset) =>
                OffElvElevationReader.Invoke(offset);

            internal double StationElevation(offElv offset) =>
                OffElvElevationReader.Invoke(offset);

            internal double ElevationOfOther(offElv offset) =>
                OffElvOffsetReader.Invoke(offset);

            internal double ElevationOfReference(offElv offset) =>
                OffElvOffsetReader.Invoke(offset);

            /// <summary>
            /// This is a strict comparison, so a sample whose offset equals the resource limit does
            /// not count as below it.
            /// </summary>
            internal bool IsBelowLimit(offElv offset) =>
                OffElvOffsetReader.Invoke(offset) <
                ResourceConstants.ReadDouble(234516);

            internal double ElevationOfNode(offElv offset) =>
                OffElvOffsetReader.Invoke(offset);

            internal double ElevationOfEdge(offElv offset) =>
                OffElvOffsetReader.Invoke(offset);

            internal double ElevationOfLine(offElv offset) =>
                OffElvOffsetReader.Invoke(offset);

            internal double ElevationOfPoint(offElv offset) =>
                OffElvOffsetReader.Invoke(offset);

            /// <summary>
            /// Copies the first offset into a local so it can be passed by reference to
            /// DoubleOrderComparer; CompareElevations below performs the identical comparison.
            /// </summary>
            internal int CompareElevation(offElv offset, offElv other)
            {
                var elevation = OffElvOffsetReader.Invoke(offset);
                return DoubleOrderComparer.Compare(ref elevation, OffElvOffsetReader.Invoke(other));
            }

            /// <summary>
            /// SectionWidth and SectionLeft both return SectionMinElevationReader's value, while
            /// SectionOffset, SectionRight and SectionCenter all return the chainage.
            /// </summary>
            internal double SectionWidth(XSection section) =>
                SectionMinElevationReader.Invoke(section);

            internal double SectionOffset(XSection section) =>
                XSectionChainageReader.Invoke(section);

            /// <summary>
            /// True when the style name equals the interned string from the string table;
            /// IsVisibleStyle and IsDashedStyle run the identical test, so all three agree for any
            /// style.
            /// </summary>
            internal bool IsHiddenStyle(ProfileStyle style) =>
                TextEqualityTester.AreEqual(ProfileStyleNameGetter.Invoke(style), StringTable.ReadInternedString(99176));

            internal int CompareElevations(offElv offset, offElv other)
            {
                var elevation = OffElvOffsetReader.Invoke(offset);
                return DoubleOrderComparer.Compare(ref elevation, OffElvOffsetReader.Invoke(other));
            }

            internal double ElevationOfSample(offElv offset) =>
                OffElvOffsetReader.Invoke(offset);

            internal double ElevationOfSpot(offElv offset) =>
                OffElvOffsetReader.Invoke(offset);

            internal double ElevationOfCell(offElv offset) =>
                OffElvOffsetReader.Invoke(offset);

            internal double ElevationOfGrid(offElv offset) =>
                OffElvOffsetReader.Invoke(offset);

            internal double ElevationOfMesh(offElv offset) =>
                OffElvOffsetReader.Invoke(offset);

            /// <summary>
            /// Orders points by their Distance field, passing the first point's field by reference
            /// to the comparer.
            /// </summary>
            internal int ComparePoints(ModelPoint first, ModelPoint second) =>
                DoubleOrderComparer.Compare(ref first.Distance, second.Distance);

            /// <summary>
            /// Uses exact equality with a resource value, so only an identical double counts as the
            /// sentinel.
            /// </summary>
            internal bool IsSentinelElevation(offElv offset) =>
                OffElvOffsetReader.Invoke(offset) ==
                ResourceConstants.ReadDouble(234524);

            internal double ElevationOfBase(offElv offset) =>
                OffElvOffsetReader.Invoke(offset);

            internal double ElevationOfTop(offElv offset) =>
                OffElvOffsetReader.Invoke(offset);

            internal bool IsVisibleStyle(ProfileStyle style) =>
                TextEqualityTester.AreEqual(ProfileStyleNameGetter.Invoke(style), StringTable.ReadInternedString(99176));

            /// <summary>
            /// This uses OffElvDesignElevationReader, the same value ReferenceFilter matches on, and not
            /// the OffElvOffsetReader value the other elevation helpers return.
            /// </summary>
            internal double ElevationOfLimit(offElv offset) =>
                OffElvDesignElevationReader.Invoke(offset);

            /// <summary>
            /// First throws InvalidOperationException on an empty group, whereas
            /// FirstOrDefaultInGroup returns the default offElv instead.
            /// </summary>
            internal offElv FirstInGroup(IGrouping<double, offElv> group) =>
                group.First();

            internal double ElevationOfFace(offElv offset) =>
                OffElvOffsetReader.Invoke(offset);

            internal offElv FirstOrDefaultInGroup(IGrouping<double, offElv> group) =>
                group.FirstOrDefault();

            internal double ElevationOfVertex(offElv offset) =>
                OffElvOffsetReader.Invoke(offset);

            /// <summary>
            /// Supplies the group name used as the key when lines are grouped; FirstLineInGroup
            /// then keeps one line per name, or the default on an empty group.
            /// </summary>
            internal string LabelOfLine(XSECLINE line) =>
                SectionLineGroupNameReader.Invoke(line);

            internal XSECLINE FirstLineInGroup(IGrouping<string, XSECLINE> group) =>
                group.FirstOrDefault();

            internal double ElevationOfSlope(offElv offset) =>
                OffElvOffsetReader.Invoke(offset);

            internal double ElevationOfRidge(offElv offset) =>
                OffElvOffsetReader.Invoke(offset);

            internal double ElevationOfValley(offElv offset) =>
                OffElvOffsetReader.Invoke(offset);

            internal double SectionLeft(XSection section) =>
                SectionMinElevationReader.Invoke(section);

            internal double SectionRight(XSection section) =>
                XSectionChainageReader.Invoke(section);

            internal double SectionCenter(XSection section) =>
                XSectionChainageReader.Invoke(section);

            internal bool IsDashedStyle(ProfileStyle style) =>
                TextEqualityTester.AreEqual(ProfileStyleNameGetter.Invoke(style), StringTable.ReadInternedString(99176));
        }

        /// <summary>
        /// Holds two values for exact-match predicates on the OffElvOffsetReader value; a sample
        /// matches only when its offset equals a bound exactly, not when it lies between them.
        /// </summary>
        private sealed class ElevationBounds
        {
            public double LowerBound;
            public double UpperBound;

            internal bool MatchesLowerBound(offElv offset) =>
                OffElvOffsetReader.Invoke(offset) ==
                LowerBound;

            internal bool MatchesUpperBound(offElv offset) =>
                OffElvOffsetReader.Invoke(offset) ==
                UpperBound;
        }

        /// <summary>
        /// LevelFilter and UpperGroup follow the same single-value pattern. An unset field stays
        /// 0.0 and therefore matches samples whose offset is exactly zero.
        /// </summary>
        private sealed class LevelFilter
        {
            public double Level;

            internal bool MatchesLevel(offElv offset) =>
                OffElvOffsetReader.Invoke(offset) ==
                Level;
        }

        private sealed class UpperGroup
        {
            public double Value;

            internal bool MatchesValue(offElv offset) =>
                OffElvOffsetReader.Invoke(offset) ==
                Value;
        }

        private sealed class ReferenceFilter
        {
            /// <summary>
            /// The sample that others are matched against by design elevation; it must be assigned
            /// before MatchesReference is called.
            /// </summary>
            public offElv Reference;

            /// <summary>
            /// Both sides go through OffElvDesignElevationReader, not OffElvOffsetReader. A sample matches
            /// the reference by that value even where their other elevations differ.
            /// </summary>
            internal bool MatchesReference(offElv offset) =>
                OffElvDesignElevationReader.Invoke(offset) ==
                OffElvDesignElevationReader.Invoke(Reference);
        }

        private sealed class BoundaryFilter
        {
            /// <summary>
            /// Must be assigned before IsOutsideBoundary runs; its length is measured again on
            /// every call.
            /// </summary>
            public Polyline Boundary;

            /// <summary>
            /// Converts the station test to 1 when the section's station is not at most the rounded
            /// polyline length, or to 0 otherwise, and compares that with a resource integer. The
            /// rounding uses a digit count read from the resource, and Math.Round resolves
            /// midpoints to even. A NaN station fails the &lt;= test and yields 1.
            /// </summary>
            internal bool IsOutsideBoundary(XSection section) =>
                (!(SectionStationReader.Invoke(section) <=
                 System.Math.Round(
                     PolylineLengthMeasurer.Invoke(Boundary),
                     ResourceConstants.ReadInt32(234532)
                 )) ? 1 : 0) ==
                ResourceConstants.ReadInt32(234536);
        }
    }
}
