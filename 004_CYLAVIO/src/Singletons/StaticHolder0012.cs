using Teigha.DatabaseServices;

namespace Singletons
{
    internal static class StaticHolder0012
    {
        internal static double GetValue(Polyline3d polyline) => polyline.Length;
    }
}
