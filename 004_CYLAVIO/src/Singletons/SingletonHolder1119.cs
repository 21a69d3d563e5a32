using System.Collections.Generic;
using CYLAVIO.Models.Topography;

namespace Singletons
{
    internal static class SingletonHolder1119
    {
        internal static List<TinDataset> GetAllTins() => TinCommands2.LoadTinDatasets();
        internal static List<TinDataset> GetTinDatasets() => TinCommands2.LoadTinDatasets();
    }
}
