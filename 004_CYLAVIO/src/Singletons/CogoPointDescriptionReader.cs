using CYLAVIO.Models.PointGroup;
namespace Singletons
{
    internal static class CogoPointDescriptionReader
    {
        internal static string GetDescription(CogoPoint point) => point.Description;
    }
}
