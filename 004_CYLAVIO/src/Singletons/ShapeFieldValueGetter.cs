using CYLAVIO.Models.ArcShapeFile;

namespace Singletons
{
    internal static class ShapeFieldValueGetter
    {
        internal static object Get(Field field) => field.Value;
        internal static object Invoke(Field field) => field.Value;
    }
}
