using CYLAVIO.Models.PointGroup;
namespace Singletons
{
    internal static class Brook2
    {
        internal static string GetDescription(CogoPoint point) => point.Description;
    }
}
