using System.Collections.Generic;
using Teigha.Geometry;
using LanlaZa.EditorInput;
using CYLAVIO.Extensions;

namespace Singletons
{
    internal static class SelectionPointReader
    {
        internal static List<Point3d> GetPoints(SelectionSet selection) => selection.getPoints();
    }
}
