using CYLAVIO.Models;

namespace Singletons
{
    internal static class ModelPointPidSetter
    {
        internal static void SetSecondValue(ModelPoint point, string value) => point.PID = value;
    }
}
