using CYLAVIO.Models;

namespace Singletons
{
    internal static class StateHolder51
    {
        internal static string GetSecondary(ModelPoint point) => point.PID;
    }
}
