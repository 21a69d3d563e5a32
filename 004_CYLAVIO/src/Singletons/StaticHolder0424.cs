using System.Collections.Generic;
using CYLAVIO.Models.Topography;
using CYLAVIO.Views.Topography_Views;

namespace Singletons
{
    internal static class StaticHolder0424
    {
        internal static Identify_Tin_View CreateIdentifyView(List<TinDataset> datasets) => new Identify_Tin_View(datasets);
    }
}
