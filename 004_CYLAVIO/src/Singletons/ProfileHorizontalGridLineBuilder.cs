using System.Collections.Generic;
using CYLAVIO.Helpers;
using Teigha.DatabaseServices;

namespace Singletons
{
    internal static class ProfileHorizontalGridLineBuilder
    {
        internal static List<Line> Build(Polyline profile, Line baseLine, double offset) => Style_Helper.GetHorizontalGridLines(profile, baseLine, offset);
        internal static List<Line> GetHorizontalGridLines(Polyline profile, Line baseLine, double offset) => Style_Helper.GetHorizontalGridLines(profile, baseLine, offset);
    }
}
