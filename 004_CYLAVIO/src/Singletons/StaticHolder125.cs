using CYLAVIO.Models.Topography;

namespace Singletons
{
    internal static class StaticHolder125
    {
        internal static string GetName(TinDataset dataset) => dataset.Name;
    }
}
