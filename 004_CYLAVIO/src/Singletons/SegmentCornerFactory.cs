using CYLAVIO.Models;
using Teigha.Geometry;

namespace Singletons
{
    internal static class SegmentCornerFactory
    {
        internal static corner Create(LineSegment2d first, LineSegment2d second) => new corner(first, second);
    }
}
