/*
 * Supplies small predicates and value readers over profile styles, profile points and label pairs
 * for the cross-section builder. DelegateCache's instance methods match the signatures of its
 * static Func fields, so they can serve as selectors or filters in LINQ queries. Its style
 * predicates compare a style's name with string table entry 99176, and its point readers return
 * either the distance or the height reading. ProfileRange, EqualityFilter and UpperSegment hold
 * values that callers put in their public fields, and they compare a point's distance with those
 * values. None keeps other state, so their methods can be called in any order once the fields are
 * set.
 */
using System;
using CYLAVIO.Models.Topography;
using System.Linq;



namespace Singletons
{
    partial class CrossSectionBuilder2
    {
        [Serializable]
        internal sealed class DelegateCache
        {
            /// <summary>
            /// A shared instance, created once when the class initializes, on which these instance
            /// methods can be called without a new object per query.
            /// </summary>
            public static readonly CrossSectionBuilder2.DelegateCache Instance = new CrossSectionBuilder2.DelegateCache();
            /// <summary>
            /// Static delegate slots typed to match the methods below. Each holds null until
            /// something assigns it.
            /// </summary>
            public static Func<ProfileStyle, bool> IsPrimaryStyle;
            public static Func<ProfileStyle, bool> IsSecondaryStyle;
            public static Func<ProfileStyle, bool> IsHiddenStyle;
            public static Func<profilePoint, double> PointElevation;
            public static Func<profilePoint, double> PointDistance;
            public static Func<profilePoint, double> PointChainage;
            public static Func<profilePoint, double> PointSlope;
            public static Func<ProfileStyle, bool> IsLabelledStyle;
            public static Func<LabelPair, double> LabelPosition;
            public static Func<IGrouping<double, LabelPair>, LabelPair> FirstLabelInGroup;
            public static Func<LabelPair, double> LabelValue;
            public static Func<profilePoint, double> PointOffset;
            public static Func<profilePoint, double> PointStation;
            public static Func<profilePoint, double> PointHeight;
            public static Func<profilePoint, double> PointWidth;
            /// <summary>
            /// True when the style's name equals string table entry 99176. The other three style
            /// predicates test that same entry, so all four give the same answer for a given style.
            /// </summary>
            internal bool MatchesPrimaryStyle(ProfileStyle style)
            {
                // The comparison goes through TextEqualityTester.AreEqual on the value read from the style,
                // not through the == operator.
                return TextEqualityTester.AreEqual(ProfileStyleNameGetter.Read(style), StringTable.ReadInternedString(99176));
            }

            internal bool MatchesSecondaryStyle(ProfileStyle style)
            {
                return TextEqualityTester.AreEqual(ProfileStyleNameGetter.Read(style), StringTable.ReadInternedString(99176));
            }

            internal bool MatchesHiddenStyle(ProfileStyle style)
            {
                return TextEqualityTester.AreEqual(ProfileStyleNameGetter.Read(style), StringTable.ReadInternedString(99176));
            }

            /// <summary>
            /// Returns the point's distance reading. ReadDistance, ReadChainage, ReadSlope,
            /// ReadPointHeight and ReadPointWidth return this same value.
            /// </summary>
            internal double ReadElevation(profilePoint point)
            {
                return ProfilePointDistanceReader.Read(point);
            }

            internal double ReadDistance(profilePoint point)
            {
                return ProfilePointDistanceReader.Read(point);
            }

            internal double ReadChainage(profilePoint point)
            {
                return ProfilePointDistanceReader.Read(point);
            }

            internal double ReadSlope(profilePoint point)
            {
                return ProfilePointDistanceReader.Read(point);
            }

            internal bool MatchesLabelledStyle(ProfileStyle style)
            {
                return TextEqualityTester.AreEqual(ProfileStyleNameGetter.Read(style), StringTable.ReadInternedString(99176));
            }

            /// <summary>
            /// ReadLabelValue returns this same LabelPairRdGetter reading, so a pair's position and
            /// value are always equal.
            /// </summary>
            internal double ReadLabelPosition(LabelPair pair)
            {
                return LabelPairRdGetter.Read(pair);
            }

            /// <summary>
            /// Returns the group's first element in enumeration order, or the default of LabelPair
            /// if the group is empty.
            /// </summary>
            internal LabelPair SelectFirstLabel(IGrouping<double, LabelPair> group)
            {
                return group.FirstOrDefault();
            }

            internal double ReadLabelValue(LabelPair pair)
            {
                return LabelPairRdGetter.Read(pair);
            }

            /// <summary>
            /// Offset and station both come from the height reader, not the distance reader.
            /// </summary>
            internal double ReadPointOffset(profilePoint point)
            {
                return ProfilePointHeightReader.Read(point);
            }

            internal double ReadPointStation(profilePoint point)
            {
                return ProfilePointHeightReader.Read(point);
            }

            internal double ReadPointHeight(profilePoint point)
            {
                return ProfilePointDistanceReader.Read(point);
            }

            internal double ReadPointWidth(profilePoint point)
            {
                return ProfilePointDistanceReader.Read(point);
            }
        }

        /// <summary>
        /// Callers fill LowerBound and UpperBound. Until then both are 0.0, so a point at distance
        /// 0 matches both ends.
        /// </summary>
        private sealed class ProfileRange
        {
            public double LowerBound;

            public ProfileRange()
            {
            }

            /// <summary>
            /// Uses exact double comparison. A distance of 12.5 matches a LowerBound of 12.5 but
            /// not 12.4999999, and NaN never matches.
            /// </summary>
            internal bool MatchesRangeStart(profilePoint point)
            {
                return ProfilePointDistanceReader.Read(point) == LowerBound;
            }

            internal bool MatchesRangeEnd(profilePoint point)
            {
                return ProfilePointDistanceReader.Read(point) == UpperBound;
            }
            public double UpperBound;
        }

        /// <summary>
        /// Runs the same test as MatchesRangeStart against the single value TargetValue, which
        /// defaults to 0.0.
        /// </summary>
        private sealed class EqualityFilter
        {
            public double TargetValue;

            public EqualityFilter()
            {
            }

            internal bool MatchesTargetValue(profilePoint point)
            {
                return ProfilePointDistanceReader.Read(point) == TargetValue;
            }
        }

        /// <summary>
        /// ExpectedValue works like EqualityFilter.TargetValue, and both classes run the same
        /// distance equality test.
        /// </summary>
        private sealed class UpperSegment
        {
            public double ExpectedValue;

            public UpperSegment()
            {
            }

            internal bool MatchesExpectedValue(profilePoint point)
            {
                return ProfilePointDistanceReader.Read(point) == ExpectedValue;
            }
        }
    }
}
