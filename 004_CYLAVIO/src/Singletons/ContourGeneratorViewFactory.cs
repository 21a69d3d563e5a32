using System.Collections.Generic;
using CYLAVIO.Models.Topography;
using CYLAVIO.Views.Topography_Views;

namespace Singletons
{
    internal static class ContourGeneratorViewFactory
    {
        internal static Gen_Contours_View CreateView(List<TinDataset> tins) => new Gen_Contours_View(tins);
    }
}
