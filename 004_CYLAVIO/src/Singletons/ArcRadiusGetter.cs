using Teigha.DatabaseServices;

namespace Singletons
{
    internal static class ArcRadiusGetter
    {
        internal static double GetRadius(Arc arc) => arc.Radius;
    }
}
