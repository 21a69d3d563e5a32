using CYLAVIO.Models;

namespace Singletons
{
    internal static class SingletonHolder145
    {
        internal static string GetTertiary(ModelPoint point) => point.txtElevation;
    }
}
