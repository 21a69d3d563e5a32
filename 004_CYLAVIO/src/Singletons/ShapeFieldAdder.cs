using CYLAVIO.Models.ArcShapeFile;

namespace Singletons
{
    internal static class ShapeFieldAdder
    {
        internal static void AddField(Fields fields, string name, eFieldType type) => fields.Add(name, type);
    }
}
