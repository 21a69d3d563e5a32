using CYLAVIO.Models;
using CYLAVIO.Views.CRS_Views;

namespace Singletons
{
    internal static class Grid2GroundViewFactory
    {
        internal static Grid2Ground_View CreateView(string country, string name, UnitLANNODEX unit, double x, double y, double z) => new Grid2Ground_View(country, name, unit, x, y, z);
    }
}
