using CYLAVIO.Models;
using CYLAVIO.Views.CRS_Views;

namespace Singletons
{
    internal static class ChangeUnitsViewFactory
    {
        internal static Change_Units_View CreateView(string country, string name, UnitLANNODEX unit) => new Change_Units_View(country, name, unit);
    }
}
