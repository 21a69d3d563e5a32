using CYLAVIO.Models;
using System.Collections.Generic;
using CYLAVIO.Extensions;
using LanlaZa.EditorInput;

namespace Singletons
{
    internal static class SelectionTopoPointReader
    {
        internal static List<topoPoint> ReadPoints(SelectionSet selectionSet) => selectionSet.getTopoPoints();
    }
}
