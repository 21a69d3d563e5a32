using CYLAVIO.Models.ArcShapeFile;

namespace Singletons
{
    internal static class InstanceHolder13611
    {
        internal static void AddField(Fields fields, string name, eFieldType type) => fields.Add(name, type);
    }
}
