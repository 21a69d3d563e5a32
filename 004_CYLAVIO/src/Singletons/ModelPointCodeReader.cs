using CYLAVIO.Models;

namespace Singletons
{
    internal static class ModelPointCodeReader
    {
        internal static string GetPrimary(ModelPoint point) => point.code;
    }
}
