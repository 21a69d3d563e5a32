using Teigha.Geometry;
using CYLAVIO.Extensions;

namespace Singletons
{
    internal static class Sentinel653
    {
        internal static string FormatPoints(Point2dCollection points) => points.getFormatteString();
    }
}
