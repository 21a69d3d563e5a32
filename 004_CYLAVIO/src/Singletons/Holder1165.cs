using CYLAVIO.Models;

namespace Singletons
{
    internal static class Holder1165
    {
        internal static void SetParameter(ModelPoint point, double parameter) => point.Distance = parameter;
    }
}
