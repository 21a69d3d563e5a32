using CYLAVIO.Models;
using CYLAVIO.Views.CRS_Views;

namespace Singletons
{
    internal static class DwgTransformViewFactory
    {
        internal static DWG_Trans_View CreateView(string country, string name, UnitLANNODEX unit) => new DWG_Trans_View(country, name, unit);
    }
}
