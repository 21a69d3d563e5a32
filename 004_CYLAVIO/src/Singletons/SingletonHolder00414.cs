using Teigha.DatabaseServices;

namespace Singletons
{
    internal static class SingletonHolder00414
    {
        internal static double GetRadius(Arc arc) => arc.Radius;
    }
}
