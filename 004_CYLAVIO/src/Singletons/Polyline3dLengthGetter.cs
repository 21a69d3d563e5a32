using Teigha.DatabaseServices;

namespace Singletons
{
    internal static class Polyline3dLengthGetter
    {
        internal static double GetValue(Polyline3d polyline) => polyline.Length;
    }
}
