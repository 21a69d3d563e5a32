using CYLAVIO.Models;

namespace Singletons
{
    internal static class Workshop
    {
        internal static string GetPrimary(ModelPoint point) => point.code;
    }
}
