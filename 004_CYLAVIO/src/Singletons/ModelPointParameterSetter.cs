using CYLAVIO.Models;

namespace Singletons
{
    internal static class ModelPointParameterSetter
    {
        internal static void SetParameter(ModelPoint point, double parameter) => point.Distance = parameter;
    }
}
