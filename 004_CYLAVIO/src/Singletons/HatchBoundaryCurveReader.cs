using System.Collections.Generic;
using CYLAVIO.Extensions;
using Teigha.DatabaseServices;

namespace Singletons
{
    internal static class HatchBoundaryCurveReader
    {
        internal static List<Curve> GetBoundaryCurves(Hatch hatch) => hatch.GetBoundary();
    }
}
