using CYLAVIO.Models.Topography;

namespace Singletons
{
    internal static class TinDatasetGuidReader
    {
        internal static string GetGuid(TinDataset dataset) => dataset.Guid;
    }
}
