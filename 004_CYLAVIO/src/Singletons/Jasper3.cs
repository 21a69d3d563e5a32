using CYLAVIO.Models;
using System.Collections.Generic;
using CYLAVIO.Extensions;
using LanlaZa.EditorInput;

namespace Singletons
{
    internal static class Jasper3
    {
        internal static List<topoPoint> ReadPoints(SelectionSet selectionSet) => selectionSet.getTopoPoints();
    }
}
