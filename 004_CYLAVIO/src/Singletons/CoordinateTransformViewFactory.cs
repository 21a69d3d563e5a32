using CYLAVIO.Views.CRS_Views;
using Teigha.DatabaseServices;

namespace Singletons
{
    internal static class CoordinateTransformViewFactory
    {
        internal static CTRANS_New_View CreateTransformView(ObjectIdCollection ids) => new CTRANS_New_View(ids);
    }
}
