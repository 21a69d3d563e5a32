using System;
using CYLAVIO.Extensions;
using Teigha.DatabaseServices;

namespace Singletons
{
    internal static class PolylineBulgeReducer
    {
        internal static Polyline Convert(Polyline polyline) => polyline.ReduceBulge();
        internal static Polyline FlattenBulges(Polyline polyline) => polyline.ReduceBulge();
    }
}
