using System;
using CYLAVIO.Models.Topography;

namespace Singletons
{
    internal partial class TopographyCommands
    {
        // The candidate name the alignment dialog proposes, and the test kept for it.
        internal sealed class DfaSearchState
        {
            internal string Pattern;
            internal Predicate<string> Predicate;
            internal bool Matches(string name) => name == Pattern;
        }

        // The candidate surface name, tested against the layer names.
        internal sealed class PrefixFilter
        {
            internal string Pattern;
            internal Predicate<string> Predicate;
            internal bool Matches(string name) => name == Pattern;
        }

        internal sealed class SuffixFilter
        {
            internal string Pattern;
            internal Predicate<string> Predicate;
            internal bool Matches(string name) => name == Pattern;
        }

        // The level of one row of the level-volume table: triangles wholly at or below it, and
        // those it crosses.
        internal sealed class ElevationFilter
        {
            internal double Threshold;
            internal bool IsAboveThreshold(Triangle2 triangle) => triangle.maxZ <= Threshold;
            internal bool IsInRange(Triangle2 triangle) => triangle.minZ < Threshold && triangle.maxZ > Threshold;
        }
    }
}
