using Teigha.DatabaseServices;
using CYLAVIO.Models.Cadaster;

namespace Singletons
{
    internal static class StaticHolder084
    {
        internal static SP_Polyline Create(Polyline polyline) => new SP_Polyline(polyline);
    }
}
