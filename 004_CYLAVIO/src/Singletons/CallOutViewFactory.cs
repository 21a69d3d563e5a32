using CYLAVIO.Models;
using CYLAVIO.Views.Cartography_Views;

namespace Singletons
{
    internal static class CallOutViewFactory
    {
        internal static CallOut_View CreateView(bool crsAssigned, Projection projection, UnitLANNODEX unit) => new CallOut_View(crsAssigned, projection, unit);
    }
}
