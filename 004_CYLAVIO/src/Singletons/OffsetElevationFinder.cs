using System;
using System.Collections.Generic;

namespace Singletons
{
    internal static class OffsetElevationFinder
    {
        internal static T FindOffElv<T>(List<T> list, Predicate<T> match) => list.Find(match);
    }
}
