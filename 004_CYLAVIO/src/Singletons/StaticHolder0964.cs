using CYLAVIO.Models;
using CYLAVIO.Views.Cartography_Views;

namespace Singletons
{
    internal static class StaticHolder0964
    {
        internal static CallOut_View CreateView(bool crsAssigned, Projection projection, UnitLANNODEX unit) => new CallOut_View(crsAssigned, projection, unit);
    }
}
