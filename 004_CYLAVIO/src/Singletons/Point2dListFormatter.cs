using Teigha.Geometry;
using CYLAVIO.Extensions;

namespace Singletons
{
    internal static class Point2dListFormatter
    {
        internal static string FormatPoints(Point2dCollection points) => points.getFormatteString();
    }
}
