using CYLAVIO.Models.Topography;

namespace Singletons
{
    internal static class TinDatasetGuidReader
    {
        internal static string GetTin(TinDataset dataset) => dataset.Guid;
        internal static string GetTriangleIds(TinDataset dataset) => dataset.Guid;
    }
}
