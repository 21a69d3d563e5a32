using CYLAVIO.Models.Topography;

namespace Singletons
{
    internal static class TinDatasetNameGetter
    {
        internal static string GetName(TinDataset dataset) => dataset.Name;
    }
}
