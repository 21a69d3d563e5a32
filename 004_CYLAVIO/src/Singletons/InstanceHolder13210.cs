using CYLAVIO.Models.Topography;

namespace Singletons
{
    internal static class InstanceHolder13210
    {
        internal static string GetTin(TinDataset dataset) => dataset.Guid;
        internal static string GetTriangleIds(TinDataset dataset) => dataset.Guid;
    }
}
