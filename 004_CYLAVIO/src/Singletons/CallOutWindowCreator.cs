using CYLAVIO.Views.Cartography_Views;

namespace Singletons
{
    internal static class CallOutWindowCreator
    {
        internal static CallOut_View CreateView(bool crsAssigned) => new CallOut_View(crsAssigned);
    }
}
