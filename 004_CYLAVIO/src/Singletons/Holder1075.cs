using System.Collections.Generic;
using CYLAVIO.Extensions;
using Teigha.DatabaseServices;

namespace Singletons
{
    internal static class Holder1075
    {
        internal static List<Curve> GetBoundaryCurves(Hatch hatch) => hatch.GetBoundary();
    }
}
