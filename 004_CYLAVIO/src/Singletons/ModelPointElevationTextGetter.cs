using CYLAVIO.Models;

namespace Singletons
{
    internal static class ModelPointElevationTextGetter
    {
        internal static string GetTertiary(ModelPoint point) => point.txtElevation;
    }
}
