using CYLAVIO.Models;

namespace Singletons
{
    internal static class ModelPointCodeReader
    {
        internal static string GetCode(ModelPoint point) => point.code;
    }
}
