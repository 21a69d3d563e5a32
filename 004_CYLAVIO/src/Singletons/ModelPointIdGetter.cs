using CYLAVIO.Models;

namespace Singletons
{
    internal static class ModelPointIdGetter
    {
        internal static string GetSecondary(ModelPoint point) => point.PID;
    }
}
