using Teigha.DatabaseServices;

namespace Singletons
{
    internal static class StaticHolder0055
    {
        internal static bool Check(Spline spline) => spline.IsPlanar;
    }
}
