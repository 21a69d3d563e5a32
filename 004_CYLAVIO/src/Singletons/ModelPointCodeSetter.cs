using CYLAVIO.Models;

namespace Singletons
{
    internal static class ModelPointCodeSetter
    {
        // the attribute values fill the point's first, second and third text
        internal static void SetFirstValue(ModelPoint point, string value) => point.code = value;
    }
}
