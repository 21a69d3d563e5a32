using System.Collections.Generic;
using CYLAVIO.Models;
using CYLAVIO.Views.Cartography_Views;

namespace Singletons
{
    internal static class CsvPointViewFactory
    {
        internal static CSVPointView CreateView(List<topoPoint> points) => new CSVPointView(points);
    }
}
