using System.Collections.Generic;
using CYLAVIO.Models.Topography;
using CYLAVIO.Views.Topography_Views;

namespace Singletons
{
    internal static class CreateAvcViewFactory
    {
        internal static createAVC_View CreateView(List<TinDataset> datasets) => new createAVC_View(datasets);
    }
}
