using System.Collections.Generic;
using CYLAVIO.Models.Topography;
using CYLAVIO.Views.Topography_Views;

namespace Singletons
{
    internal static class InstanceHolder524
    {
        internal static CompareTIN_View CreateCompareView(List<TinDataset> datasets) => new CompareTIN_View(datasets);
    }
}
