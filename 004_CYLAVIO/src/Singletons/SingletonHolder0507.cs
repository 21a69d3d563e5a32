using Teigha.DatabaseServices;

namespace Singletons
{
    internal static class SingletonHolder0507
    {
        internal static void SetConstantWidth(Polyline polyline, double width) => polyline.ConstantWidth = width;
    }
}
