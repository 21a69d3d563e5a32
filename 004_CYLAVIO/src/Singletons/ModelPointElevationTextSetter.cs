using CYLAVIO.Models;

namespace Singletons
{
    internal static class ModelPointElevationTextSetter
    {
        internal static void SetThirdValue(ModelPoint point, string value) => point.txtElevation = value;
    }
}
