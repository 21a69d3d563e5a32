using Teigha.DatabaseServices;
using CYLAVIO.Models.Cadaster;

namespace Singletons
{
    internal static class SpPolylineFactory
    {
        internal static SP_Polyline Create(Polyline polyline) => new SP_Polyline(polyline);
    }
}
