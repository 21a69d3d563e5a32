using CYLAVIO.Models.ArcShapeFile;

namespace Singletons
{
    internal static class Larch3
    {
        internal static void SetValue(Field field, object value) => field.Value = value;
    }
}
