using CYLAVIO.Models.ArcShapeFile;

namespace Singletons
{
    internal static class ShapeFieldValueSetter
    {
        internal static void SetValue(Field field, object value) => field.Value = value;
    }
}
