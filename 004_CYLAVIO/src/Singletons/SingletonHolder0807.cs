using CYLAVIO.Models.Topography;

namespace Singletons
{
    internal static class SingletonHolder0807
    {
        internal static void SetVerticalScale(XSection section, double scale) => section.VertexX = scale;
    }
}
