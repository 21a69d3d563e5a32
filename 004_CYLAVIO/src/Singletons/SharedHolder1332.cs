using CYLAVIO.Models;

namespace Singletons
{
    internal static class SharedHolder1332
    {
        internal static void SetSecondValue(ModelPoint point, string value) => point.PID = value;
    }
}
