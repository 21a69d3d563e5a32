using Teigha.Geometry;
using CYLAVIO.Models;

namespace Singletons
{
    internal static class SpLineFactory
    {
        internal static SPLine CreateLine(Point3d start, Point3d end) => new SPLine(start, end);
    }
}
