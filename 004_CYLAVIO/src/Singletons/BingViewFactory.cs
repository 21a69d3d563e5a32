using CYLAVIO.Models.Geodetic;
using CYLAVIO.Models;
using CYLAVIO.Views.Bing_Views;
using Teigha.DatabaseServices;

namespace Singletons
{
    internal static class BingViewFactory
    {
        internal static Bing_View CreateView(projXY lowerLeft, projXY upperRight, (Projection, UnitLANNODEX) projectionData, Extents3d extents, string filePath) => new Bing_View(lowerLeft, upperRight, projectionData, extents, filePath);
    }
}
