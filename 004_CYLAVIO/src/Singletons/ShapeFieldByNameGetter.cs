using CYLAVIO.Models.ArcShapeFile;

namespace Singletons
{
    internal static class ShapeFieldByNameGetter
    {
        internal static Field Get(Fields fields, string name) => fields[name];
        internal static Field GetField(Fields fields, string name) => fields[name];
        internal static Field Invoke(Fields fields, string name) => fields[name];
    }
}
